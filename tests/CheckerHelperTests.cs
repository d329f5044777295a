using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    [Collection("Desktop")]
    public class CheckerHelperTests
    {
        static Process StartCheckByBook()
        {
            ProgramRunner.SetComposedWords(BookReader.Words);
            return ProgramRunner.StartWithInputMethod(Path.Combine(ProgramRunner.BinFolder, "CheckerHelper.exe"), "/Name ShowCheckByBook", "독자 인증");
        }

        /// <summary>
        /// Answers the message box "알림" and sees that the dialog stays.
        /// </summary>
        static void AssertRefused(Process Proc, string Window)
        {
            string Message = ProgramRunner.WaitForWindow("알림");
            Assert.NotEqual("", Message);
            ProgramRunner.Key(Message, "Return");
            while (ProgramRunner.WaitForWindow("알림", 0) != "")
                Thread.Sleep(100);
            // The dialog moves the focus to the box in fault once the message box's loop has ended.
            Thread.Sleep(1000);
            Assert.False(Proc.HasExited);
            ProgramRunner.Focus(Window);
        }

        [Fact]
        public void ShowCheckByBook_refuses_a_wrong_isbn_or_word_exits_1_on_the_right_ones_and_0_on_cancel()
        {
            using (Process Proc = StartCheckByBook())
            {
                try
                {
                    string Window = BookReader.WaitForDialog();
                    BookReader.ChooseEdition(Window);
                    ProgramRunner.Press("Tab");
                    ProgramRunner.Type("978-89-7560-945-9");
                    ProgramRunner.Press("Tab");
                    ProgramRunner.PressComposed(BookReader.GetWordNumber());
                    ProgramRunner.Press("Return");
                    AssertRefused(Proc, Window);

                    // The ISBN box has the focus again. The word is composed only in a new window, so a wrong word is
                    // the right one and x.
                    ProgramRunner.Press("Home shift+End");
                    ProgramRunner.Type(BookReader.Isbn);
                    ProgramRunner.Press("Tab End x Return");
                    AssertRefused(Proc, Window);

                    ProgramRunner.Press("End BackSpace Return");
                    Assert.True(Proc.WaitForExit(30000));
                    Assert.Equal(1, Proc.ExitCode);
                }
                finally
                {
                    if (!Proc.HasExited)
                        Proc.Kill();
                }
            }

            using (Process Proc = StartCheckByBook())
            {
                try
                {
                    BookReader.Cancel(BookReader.WaitForDialog());
                    Assert.True(Proc.WaitForExit(30000));
                    Assert.Equal(0, Proc.ExitCode);
                }
                finally
                {
                    if (!Proc.HasExited)
                        Proc.Kill();
                }
            }
        }
    }
}
