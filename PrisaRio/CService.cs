/*
 * Appends timestamped entries to per-day log files in a Log folder beside the assembly, one file
 * for each pairing of log type and service type, and also holds shared constants.
 */
namespace PrisaRio
{
    using JalbeZa;
    using System;

    public class CService
    {
        /// <summary>
        /// Creates the folder on demand. The file name is the yyyyMMdd date followed by the enum
        /// names of LogType and ServiceType and ".log", so a new file starts each day.
        /// </summary>
        private static string GetLogFullPath(ServiceTypes ServiceType, ServiceLogTypes LogType)
        {
            string folder = CAssembly.GetFolder() + @"\Log";
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            return folder + @"\" + DateTime.Now.ToString("yyyyMMdd") + LogType + ServiceType + ".log";
        }

        /// <summary>
        /// Each entry is prefixed with a separator line and a yyyy-MM-dd HH:mm:ss timestamp line
        /// before being appended.
        /// </summary>
        public static void WriteLog(ServiceTypes ServiceType, ServiceLogTypes LogType, string Log)
        {
            string logFullPath = GetLogFullPath(ServiceType, LogType);
            Log = "===============================================\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n" + Log;
            CFile.AppendTextToFile(logFullPath, Log);
        }

        public struct Const
        {
            public const int IntervalForCacheToAccess = 60000;
            public const int IntervalForSms = 1000;
            public const int IntervalForSmsReceive = 1000;
            public const int IntervalForReservedProcedure = 60000;
            public const int IntervalForEmail = 5000;
            public const int IntervalForRealName = 500;
            public const int IntervalForDeleteWpFile = 86400000;
            public const string UrlServer = "http://www.server.example";
        }
    }
}
