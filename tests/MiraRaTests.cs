/*
 * Tests MiraRa's CComhwalWp book check and its starts of CheckerHelper, together with
 * CPublisherXml's settings and the frmUnauthorized form. These tests answer dialogs through X,
 * write the registry and files beside the test program, and change the current folder, so they
 * belong to the Desktop collection. The book check runs on a worker task while this thread drives
 * its dialog through BookReader. Small shell scripts written into new folders record the arguments
 * or the path they are started with, so a test can see what was launched.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JalbeZa;
using Microsoft.Win32;
using MiraRa;
using PrisaRio;
using Xunit;

namespace Tests
{
    [Collection("Desktop")]
    public class MiraRaTests
    {
        /// <summary>
        /// Runs GetIsValidBook; when Answer is given, it answers the book check that the call shows. CComhwalWp starts
        /// CheckerHelper itself, so a start without X's input method shows only as a refused answer (Answer gives
        /// false): the call is made again.
        /// </summary>
        static bool GetIsValidBook(DateTime CurrentDateTime, Func<string, bool> Answer, out string ErrMsg)
        {
            // At most three tries: a refused answer starts a fresh call, and the third try returns
            // whatever it gets.
            for (int Try = 1; ; Try++)
            {
                string Msg = null;
                // The out parameter cannot be used inside the lambda, so the value goes through
                // Msg and is read only after Wait.
                Task<bool> Call = Task.Run(() => CComhwalWp.GetIsValidBook(CurrentDateTime, out Msg));
                // With no Answer, the dialog is not waited for, because the call is expected to
                // show none.
                bool Answered = Answer == null || Answer(BookReader.WaitForDialog());
                // Sixty seconds at most, so a dialog left open fails the test instead of hanging
                // it.
                Assert.True(Call.Wait(60000), "GetIsValidBook did not return.");
                if (Answered || Try == 3)
                {
                    ErrMsg = Msg;
                    return Call.Result;
                }
            }
        }

        [Fact]
        public void GetIsValidBook_runs_the_book_check_keeps_its_time_30_days_and_fails_when_it_is_cancelled()
        {
            // CComhwalWp starts CheckerHelper inside the call, so the words must be set before the
            // first call.
            ProgramRunner.SetComposedWords(BookReader.Words);
            // The section is the running program's Application.ProductName.
            string Section = Application.ProductName;
            // The registry value is named from the series number followed by Wp.
            string Key = ((int)CPublisherXml.Series) + "Wp";
            // With false, deleting a missing value raises no error; without a stored time, the
            // first call shows the dialog.
            Registry.CurrentUser.CreateSubKey(@"Software\" + Section).DeleteValue(Key, false);
            DateTime Now = DateTime.Now;
            string ErrMsg;

            Assert.True(GetIsValidBook(Now, BookReader.Answer, out ErrMsg));
            Assert.Equal("", ErrMsg);
            // A passed check stores the time it was given, written with ToString.
            Assert.Equal(Now.ToString(), CRegistry.GetSetting(Section, Key, ""));

            // Twenty-nine days after the stored time, the check passes without a dialog.
            Assert.True(GetIsValidBook(Now.AddDays(29), null, out ErrMsg));

            // At thirty days the dialog returns; cancelling it gives false and the failure
            // message, and the stored time stays the first one.
            Assert.False(GetIsValidBook(Now.AddDays(30), Window => { BookReader.Cancel(Window); return true; }, out ErrMsg));
            Assert.Equal("인증에 실패했습니다.", ErrMsg);
            Assert.Equal(Now.ToString(), CRegistry.GetSetting(Section, Key, ""));
        }

        [Fact]
        public void ShowDesignPopupWp_and_Comhwal_start_CheckerHelper_with_their_arguments_and_keep_the_current_time_without_an_answer()
        {
            DateTime Before = DateTime.Now;
            DateTime Time;
            // Run from the test's own folder with a relative config name, the call still gives a
            // time between Before and now.
            CComhwalWp.ShowDesignPopupWp(1, 14, "ConfigTester.xml", out Time);
            Assert.InRange(Time, Before, DateTime.Now);

            // In a program folder of its own, CheckerHelper.exe records the arguments it is given.
            string Folder = ProgramRunner.NewFolder();
            string Recorder = Path.Combine(Folder, "CheckerHelper.exe");
            // The script appends each argument on a line of its own, so paths with spaces arrive
            // as single entries.
            File.WriteAllText(Recorder, "#!/bin/sh\nprintf '%s\\n' \"$@\" >> \"$(dirname \"$0\")/args.txt\"\n");
            // chmod makes the script runnable, since writing it does not.
            ProgramRunner.Run("chmod", "+x \"" + Recorder + "\"");
            Before = DateTime.Now;

            // Run inside Folder, so CComhwalWp finds the recording CheckerHelper.exe there.
            DateTime[] Times = WebSite.Create(Folder).Run(() =>
            {
                DateTime Wp, Comhwal;
                CComhwalWp.ShowDesignPopupWp(1, 14, @"C:\My Tester\ConfigTester.xml", out Wp);
                CComhwalWp.ShowDesignPopupComhwal(5, 18, @"C:\My Tester\ConfigTester.xml", 12, 14, "Exam 1.exe", out Comhwal);
                return new[] { Wp, Comhwal };
            });

            // The Wp call's time comes no later than the Comhwal call's time, and both lie after
            // Before.
            Assert.InRange(Times[0], Before, Times[1]);
            Assert.InRange(Times[1], Times[0], DateTime.Now);
            // Wp sends HwpVersion 0, while Comhwal sends the Excel and Access versions and the
            // program name; the flags appear in this order.
            Assert.Equal(new[] {
                "/Name", "ShowDesignPopupCurrent", "/CheckerType", "Wp", "/SiteKind", "1", "/SeriesSeq", "14",
                "/ConfigTesterFullPath", @"C:\My Tester\ConfigTester.xml", "/HwpVersion", "0",
                "/Name", "ShowDesignPopupCurrent", "/CheckerType", "Comhwal", "/SiteKind", "5", "/SeriesSeq", "18",
                "/ConfigTesterFullPath", @"C:\My Tester\ConfigTester.xml", "/ExcelVersion", "12", "/AccessVersion", "14", "/AppEXEName", "Exam 1.exe" },
                File.ReadAllLines(Path.Combine(Folder, "args.txt")));
        }

        static object[] ReadPublisherXml()
        {
            // Reads every setting in a fixed order, so each list below lines up with it.
            return new object[] { CPublisherXml.SiteKind, CPublisherXml.Series, CPublisherXml.Year, CPublisherXml.Grade, CPublisherXml.EnableObjection,
                CPublisherXml.HomeUrl, CPublisherXml.ObjectionUrl, CPublisherXml.QuestionUrl, CPublisherXml.RemoteUrlSelect, CPublisherXml.RemoteUrlUpdate, CPublisherXml.Title };
        }

        [Fact]
        public void CPublisherXml_reads_each_setting_from_Publisher_xml_beside_the_program_with_its_default_when_absent()
        {
            // Publisher.xml sits beside Application.ExecutablePath; any shipped content is kept so
            // it can be put back.
            string FullPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Publisher.xml");
            string Shipped = File.Exists(FullPath) ? File.ReadAllText(FullPath) : null;
            try
            {
                File.WriteAllText(FullPath, "<config><SiteKind>5</SiteKind><SeriesSeq>20</SeriesSeq><Year>2012</Year><Grade>2</Grade>"
                    + "<EnableObjection>1</EnableObjection><HomeUrl>h</HomeUrl><ObjectionUrl>o</ObjectionUrl><QuestionUrl>q</QuestionUrl>"
                    + "<RemoteUrlSelect>s</RemoteUrlSelect><RemoteUrlUpdate>u</RemoteUrlUpdate><Title>제목</Title></config>");
                // SeriesSeq 20 becomes its enum value, and EnableObjection 1 becomes true.
                Assert.Equal(new object[] { 5, ComhwalWpSeriesKind.WpBrirovel2012_20, 2012, 2, true, "h", "o", "q", "s", "u", "제목" }, ReadPublisherXml());

                File.Delete(FullPath);
                // Without the file, numbers read 0, the flag reads false and strings read empty.
                Assert.Equal(new object[] { 0, (ComhwalWpSeriesKind)0, 0, 0, false, "", "", "", "", "", "" }, ReadPublisherXml());
            }
            finally
            {
                // The shipped file is restored, or the written one deleted if none was shipped.
                if (Shipped != null)
                    File.WriteAllText(FullPath, Shipped);
                else
                    File.Delete(FullPath);
            }
        }

        [Fact]
        public void frmUnauthorized_shows_its_message_and_its_link_hands_the_site_with_AppType_ComhwalWp_to_Process_Start()
        {
            // Mono can't open a web address here: it runs it as a program path under the working
            // folder, so a recorder at that path shows which address was handed on.
            string Folder = ProgramRunner.NewFolder();
            // The address read as a relative path makes http: a folder and the rest of the address
            // a file name.
            string Recorder = Path.Combine(Folder, "http:", "www.grading-site.example?AppType=ComhwalWp");
            Directory.CreateDirectory(Path.GetDirectoryName(Recorder));
            // The script writes its own path, $0, into opened.txt.
            File.WriteAllText(Recorder, "#!/bin/sh\necho \"$0\" > \"" + Path.Combine(Folder, "opened.txt") + "\"\n");
            ProgramRunner.Run("chmod", "+x \"" + Recorder + "\"");

            using (frmUnauthorized Form = new frmUnauthorized())
            {
                // Msg is set before Show and appears in lblMsg.
                Form.Msg = "교재 기간이 지났습니다.";
                Form.Show();
                Assert.Equal("교재 기간이 지났습니다.", Form.Controls.Find("lblMsg", true)[0].Text);

                LinkLabel Link = (LinkLabel)Form.Controls.Find("lnkTestInternet", true)[0];
                string Cwd = Environment.CurrentDirectory;
                // The current folder is switched only around the click, since the address resolves
                // relative to it.
                Environment.CurrentDirectory = Folder;
                try
                {
                    // OnLinkClicked is protected, so it is invoked through reflection with the
                    // first link, as a click would do.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Link, new object[] { new LinkLabelLinkClickedEventArgs(Link.Links[0]) });
                }
                finally
                {
                    Environment.CurrentDirectory = Cwd;
                }
            }

            string Opened = Path.Combine(Folder, "opened.txt");
            // The script runs in a process of its own, so the test waits for the file it writes.
            CFile.WaitForFileCreation(Opened, 30);
            // The recorded path is Folder joined with the address, and its double slash is kept.
            Assert.Equal(Folder + "/http://www.grading-site.example?AppType=ComhwalWp", File.ReadAllText(Opened).Trim());
        }
    }
}
