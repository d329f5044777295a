using System;
using System.IO;
using System.Windows.Forms;

namespace JalbeZa
{
    /// <summary>
    /// 프로그램 폴더 아래 Log 폴더의 날짜별 파일에 기록한다.
    /// </summary>
    public class CLog
    {
        /// <summary>
        /// 로그 파일이 있는 폴더
        /// </summary>
        public static string Folder
        {
            get { return Path.Combine(CAssembly.GetFolder(), "Log"); }
        }

        /// <summary>
        /// 이름이 FileName인 로그 파일에 시각과 함께 덧붙인다. 기록에 실패해도 예외를 내지 않는다.
        /// </summary>
        protected static void Append(string FileName, string Text)
        {
            try
            {
                Directory.CreateDirectory(Folder);
                CFile.AppendTextToFile(Path.Combine(Folder, FileName), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + Text);
            }
            catch (Exception)
            {
            }
        }

        public void WriteLog(Exception ex)
        {
            WriteLog("", ex);
        }

        public void WriteLog(string Msg, Exception ex)
        {
            Append(DateTime.Now.ToString("yyyyMMdd") + ".log", Msg + "\r\n" + ex.ToString());
        }

        /// <summary>
        /// 메시지를 보여준 다음 기록한다.
        /// </summary>
        public void MessageAndLog(string Msg, Exception ex)
        {
            MessageBox.Show(Msg, "알림", MessageBoxButtons.OK, MessageBoxIcon.Error);
            WriteLog(Msg, ex);
        }
    }
}
