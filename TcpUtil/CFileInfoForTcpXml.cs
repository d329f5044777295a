/*
 * Parses and writes one file-list line: an optional "time|size;" prefix before the path, where
 * either part of the prefix may be empty.
 */
using System;
using System.Text.RegularExpressions;
using JalbeZa;

namespace TcpUtil
{
    /// <summary>
    /// CTcpXml.FileInfoList의 한 줄: "수정시각|크기;전체경로". 시각과 크기가 없으면 경로만 쓴다.
    /// 예: c:\a.txt, |70;c:\b.txt
    /// </summary>
    public class CFileInfoForTcpXml
    {
        const string DateFormat = "yyyyMMddHHmmss";

        public string FullPath;
        public long FileSize;
        public DateTime? LastWriteTime;

        public static CFileInfoForTcpXml ToClass(string Line)
        {
            // The prefix is optional and the path takes the rest. "c:\a.txt" has no prefix, and
            // "|70;c:\b.txt" gives size 70 with no time.
            Match m = Regex.Match(Line, @"^(?:(?<Time>\d*)\|(?<Size>\d*);)?(?<Path>.*)$");
            CFileInfoForTcpXml Info = new CFileInfoForTcpXml();
            Info.FullPath = m.Groups["Path"].Value;
            if (m.Groups["Size"].Value != "")
            {
                Info.FileSize = Convert.ToInt64(m.Groups["Size"].Value);
            }
            if (m.Groups["Time"].Value != "")
            {
                Info.LastWriteTime = CDateTime.GetDateFrom_yyyyMMddHHmmss(m.Groups["Time"].Value);
            }

            return Info;
        }

        public override string ToString()
        {
            // Size 0 counts as absent, so a zero-byte file with no time is written as a bare path
            // and reads back with size 0 anyway.
            if (LastWriteTime == null && FileSize == 0)
                return FullPath;

            string Time = (LastWriteTime == null) ? "" : LastWriteTime.Value.ToString(DateFormat);
            string Size = (FileSize == 0) ? "" : FileSize.ToString();
            return Time + "|" + Size + ";" + FullPath;
        }
    }
}
