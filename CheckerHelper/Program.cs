using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using JalbeZa;

namespace CheckerHelper
{
    static class Program
    {
        /// <summary>
        /// /Name ShowCheckByBook: 교재 인증 창을 띄워 확인으로 닫히면 1, 아니면 0을 돌려준다.
        /// 창이 없는 이름은 0(응답 없음)이다.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            NameValueCollection nv = CDelim.GetCommandParameter(args, "/");
            switch (nv["Name"])
            {
                case "ShowCheckByBook":
                    using (frmCheckByBook frm = new frmCheckByBook())
                    {
                        return (frm.ShowDialog() == DialogResult.OK) ? 1 : 0;
                    }
                default:
                    return 0;
            }
        }
    }
}
