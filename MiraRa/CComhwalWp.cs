/*
 * Runs the external CheckerHelper.exe for two jobs: a design popup for the Wp or Comhwal checker,
 * and a book check that, once passed, is repeated only after 30 days. The popup methods build a
 * command line of /Name value pairs and turn a positive integer result into a time counted in
 * minutes. GetIsValidBook keeps the time of the last passed check in the registry under a
 * per-series key.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32;

using JalbeZa;

namespace MiraRa
{
    public class CComhwalWp
    {
        /// <param name="SiteKind">사이트 종류</param>
        /// <param name="SeriesSeq">시리즈 종류</param>
        /// <param name="ConfigTesterFullPath">Config 전체 물리적 경로</param>
        public static void ShowDesignPopupWp(
            int SiteKind,
            int SeriesSeq,
            string ConfigTesterFullPath,
            out DateTime CurrentDateTimeIs)
        {
            // Assigned before the try so the out value is defined on every path; a zero or
            // negative result, or an exception, leaves the current local time.
            CurrentDateTimeIs = DateTime.Now;

            try
            {
                HwpVersion eVer = CRegistry.GetHwpVersionHighest();

                // The config path is wrapped in quotes so a path with spaces stays one argument;
                // the Hwp version enum is passed as its number.
                string sArgs = "/Name ShowDesignPopupCurrent /CheckerType Wp" +
                    " /SiteKind " + SiteKind +
                    " /SeriesSeq " + SeriesSeq +
                    " /ConfigTesterFullPath \"" + ConfigTesterFullPath + "\"" +
                    " /HwpVersion " + (int)eVer;

                int nDateTimeIs = CProc.StartExecutableWithoutShellExecute("CheckerHelper.exe", sArgs, true);

                if (nDateTimeIs <= 0) return;
                // The result is read as minutes after the base date, so 1440 gives exactly one day
                // after it.
                CurrentDateTimeIs = new DateTime(1900, 1, 1).AddMinutes(nDateTimeIs);
            }
            catch (Exception ex)
            {
                CLog oLog = new CLog();
                oLog.WriteLog(ex);
            }
        }

        public static void ShowDesignPopupComhwal(
            int SiteKind,
            int SeriesSeq,
            string ConfigTesterFullPath,
            int ExcelVersion,
            int AccessVersion,
            string AppEXEName,
            out DateTime CurrentDateTimeIs)
        {
            CurrentDateTimeIs = DateTime.Now;

            try
            {
                // Same scheme as the Wp popup, but it passes the Excel and Access versions and the
                // quoted AppEXEName instead of an Hwp version.
                string sArgs = "/Name ShowDesignPopupCurrent /CheckerType Comhwal" +
                    " /SiteKind " + SiteKind +
                    " /SeriesSeq " + SeriesSeq +
                    " /ConfigTesterFullPath \"" + ConfigTesterFullPath + "\"" +
                    " /ExcelVersion " + ExcelVersion +
                    " /AccessVersion " + AccessVersion +
                    " /AppEXEName \"" + AppEXEName + "\"";

                int nDateTimeIs = CProc.StartExecutableWithoutShellExecute("CheckerHelper.exe", sArgs, true);

                if (nDateTimeIs <= 0) return;

                CurrentDateTimeIs = new DateTime(1900, 1, 1).AddMinutes(nDateTimeIs);
            }
            catch (Exception ex)
            {
                CLog oLog = new CLog();
                oLog.WriteLog(ex);
            }
        }
        
        /// <summary>
        /// 교재 HWP 유효성을 검증합니다.
        /// </summary>
        /// <param name="CurrentDateTime">현재 시각</param>
        /// <param name="ErrMsgIs">오류시 상세한 메시지 전달</param>
        /// <returns>성공여부</returns>
        public static bool GetIsValidBook(DateTime CurrentDateTime, out string ErrMsgIs)
        {
            ErrMsgIs = "";

            // Each series has its own registry value, so series 3 reads and writes "3Wp".
            string sKey = ((int)CPublisherXml.Series) + "Wp";

            // The default lies exactly 30 days back, so when the stored value can't be converted
            // the exception is swallowed and the check below still runs.
            DateTime tmBookLastRead = CurrentDateTime.AddDays(-30);
            try
            {
                tmBookLastRead = Convert.ToDateTime(CRegistry.GetSetting(Application.ProductName, sKey, tmBookLastRead.ToString()));
            }
            catch (Exception)
            {
            }

            if (CurrentDateTime.Subtract(tmBookLastRead).TotalDays >= 30)
            {
                int nCheckByBookResult = CProc.StartExecutableWithoutShellExecute("CheckerHelper.exe", "/Name ShowCheckByBook", true);

                if (nCheckByBookResult != 1)
                {
                    ErrMsgIs = "인증에 실패했습니다.";
                    return false;
                }

                // Saved only after a result of 1, so a failed check runs again on the next call,
                // while a passed one is skipped for 30 days.
                CRegistry.SaveSetting(Application.ProductName, sKey, CurrentDateTime);
            }

            return true;
        }
    }
}
