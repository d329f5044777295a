/*
 * Dialog showing a message with a link and an OK button; the link opens its own text as an address
 * with AppType added, and OK closes the form.
 */
using System;
using System.Windows.Forms;

using JalbeZa;

namespace MiraRa
{
    public partial class frmUnauthorized : Form
    {
        public frmUnauthorized()
        {
            InitializeComponent();
        }

        private void lnkTestInternet_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CQueryString oQs = new CQueryString(CPath.PrefixHttp(lnkTestInternet.Text));
            oQs["AppType"] = PrisaRio.ClientAppType.ComhwalWp.ToString();

            System.Diagnostics.Process.Start(oQs.PathAndQuery);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Set-only; replaces the designer's default message text.
        /// </summary>
        public string Msg
        {
            set
            {
                lblMsg.Text = value;
            }
        }
    }
}
