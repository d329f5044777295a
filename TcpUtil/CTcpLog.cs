/*
 * Formats log entries and hands them to the inherited Append under a file name built from the log
 * type and the current time. Every overload ends in Write.
 */
using System;
using JalbeZa;

namespace TcpUtil
{
    /// <summary>
    /// 로그 종류와 날짜(기본은 하루, yyyyMMddHH이면 한 시간)마다 파일을 나누어 기록한다.
    /// </summary>
    public class CTcpLog : CLog
    {
        public void WriteLog(LogTypes LogType, Exception ex)
        {
            WriteLog(LogType, ex.ToString());
        }

        public void WriteLog(LogTypes LogType, string Msg)
        {
            WriteLog(LogType, "", "", "", "", Msg);
        }

        public void WriteLog(LogTypes LogType, string FromKey, string ClassName, string MethodName, string RemoteLocalAddress, string Msg)
        {
            Write(LogType, "yyyyMMdd", FromKey, ClassName, MethodName, RemoteLocalAddress, Msg);
        }

        public void WriteLog(LogTypes LogType, string FromKey, string ClassName, string MethodName, string RemoteLocalAddress, string Msg, LogFileNameType FileNameType)
        {
            // The enum member's name is used as the date format, so a member named yyyyMMddHH
            // gives one file per hour.
            Write(LogType, FileNameType.ToString(), FromKey, ClassName, MethodName, RemoteLocalAddress, Msg);
        }

        static void Write(LogTypes LogType, string DateFormat, string FromKey, string ClassName, string MethodName, string RemoteLocalAddress, string Msg)
        {
            // The name is the log type's name, an underscore, the formatted time and ".log", so
            // with yyyyMMdd each new day starts a new file.
            string FileName = LogType + "_" + DateTime.Now.ToString(DateFormat) + ".log";
            Append(FileName, string.Format("[{0}] {1}.{2} {3}\r\n{4}", FromKey, ClassName, MethodName, RemoteLocalAddress, Msg));
        }
    }
}
