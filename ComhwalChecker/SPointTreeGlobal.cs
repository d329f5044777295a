/*
 * Holds series, database, display, path, Office version and question settings as one mutable
 * struct, so assignments copy it; DBType is a plain int, not DBTypes.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace ComhwalChecker
{
    public struct SPointTreeGlobal
    {
        public int SeriesSeq;

        public int DBType;
        public string Grade;
        public string Type;
        public string DisplayName;
        public string PathFileOri;

        public string AppVersion;
        public int ExcelVersion;
        public int AccessVersion;
        public string OfficeVersionName;

        public string HomeFriend;
        public string QuestionUrl;
        public bool EnableObjection;
    }

}
