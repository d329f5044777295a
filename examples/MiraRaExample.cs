using System;
using System.Windows.Forms;
using MiraRa;
using PrisaRio;

namespace Examples
{
    public class MiraRaExample
    {
        /// <summary>
        /// A grading program's start: the reader's book check (CheckerHelper.exe beside the program), then the
        /// series' expiry; a refusal is shown in frmUnauthorized.
        /// </summary>
        public static bool CheckReader()
        {
            string ErrMsg;
            if (CComhwalWp.GetIsValidBook(DateTime.Now, out ErrMsg)
                && CPrisaRio.GetValidDateForComhwalWp(CPublisherXml.Series, Application.ProductName, 3, "Expired", DateTime.Now, out ErrMsg))
                return true;

            using (frmUnauthorized Form = new frmUnauthorized())
            {
                Form.Msg = ErrMsg;
                Form.ShowDialog();
            }
            return false;
        }
    }
}
