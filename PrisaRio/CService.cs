namespace PrisaRio
{
    using JalbeZa;
    using System;

    public class CService
    {
        private static string GetLogFullPath(ServiceTypes ServiceType, ServiceLogTypes LogType)
        {
            string folder = CAssembly.GetFolder() + @"\Log";
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            return string.Concat(new object[] { folder, @"\", DateTime.Now.ToString("yyyyMMdd"), LogType, ServiceType, ".log" });
        }

        public static void WriteLog(ServiceTypes ServiceType, ServiceLogTypes LogType, string Log)
        {
            string logFullPath = GetLogFullPath(ServiceType, LogType);
            Log = "===============================================\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n" + Log;
            CFile.AppendTextToFile(logFullPath, Log);
        }

        public struct Const
        {
            public const int IntervalForCacheToAccess = 0xea60;
            public const int IntervalForSms = 0x3e8;
            public const int IntervalForSmsReceive = 0x3e8;
            public const int IntervalForReservedProcedure = 0xea60;
            public const int IntervalForEmail = 0x1388;
            public const int IntervalForRealName = 500;
            public const int IntervalForDeleteWpFile = 0x5265c00;
            public const string UrlServer = "http://www.server.example";
        }
    }
}
