/*
 * Entry point of the updater: it sets up Windows Forms rendering, then lets CCommon read the
 * configuration and run the form, showing any escaping exception instead of crashing.
 */
using System;
using System.Windows.Forms;

namespace AutoUpdate
{
    static class Program
    {
        /// <summary>
        /// 인수를 CCommon.GetConfigAndRunForm에 넘기고, 예외는 CCommon.ShowMsg로 보여준다.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both settings must come before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                CCommon.GetConfigAndRunForm(args);
            }
            catch (Exception ex)
            {
                CCommon.ShowMsg(ex);
            }
        }
    }
}
