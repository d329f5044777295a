using System;
using System.Linq;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// The owner of the second edition of Publisher.xml's series (14: "2011년 1급 한글2005"), who answers
    /// CheckerHelper's book check from the question its dialog shows.
    /// </summary>
    static class BookReader
    {
        public const string Isbn = "978-89-7560-962-6";

        /// <summary>
        /// The page each question of the edition quotes, and the word of its blank. Call
        /// ProgramRunner.SetComposedWords(Words) before CheckerHelper starts.
        /// </summary>
        static readonly string[] Pages = { "72쪽", "104쪽", "134쪽", "172쪽" };
        public static readonly string[] Words = { "여기서는", "내용이", "각주가", "부분" };

        /// <summary>
        /// Waits for the dialog until it shows the first edition's question, and gives its window.
        /// </summary>
        public static string WaitForDialog()
        {
            string Window = ProgramRunner.WaitForWindow("독자 인증");
            for (int i = 0; i < 100 && !ProgramRunner.GetWindowNames().Any(Name => Name.Contains("번째 줄: ")); i++)
                Thread.Sleep(300);
            return Window;
        }

        /// <summary>
        /// Cancels the dialog with Escape pressed through X: sent to the window instead, Escape makes the next
        /// dialog close as it takes the focus while another Mono program (the tests' own) is open.
        /// </summary>
        public static void Cancel(string Window)
        {
            ProgramRunner.Focus(Window);
            ProgramRunner.Press("Escape");
        }

        /// <summary>
        /// Chooses the second edition in the dialog's list, which has the focus.
        /// </summary>
        public static void ChooseEdition(string Window)
        {
            ProgramRunner.Focus(Window);
            ProgramRunner.Press("Down");
        }

        /// <summary>
        /// The number of the word that the question shown asks for (ProgramRunner.PressComposed).
        /// </summary>
        public static int GetWordNumber()
        {
            string Question = null;
            for (int i = 0; i < 100 && Question == null; i++)
            {
                Question = ProgramRunner.GetWindowNames().FirstOrDefault(Name => Pages.Any(Page => Name.StartsWith(Page + " ")));
                Thread.Sleep(300);
            }
            return Array.FindIndex(Pages, Page => Question.StartsWith(Page + " ")) + 1;
        }

        /// <summary>
        /// Answers the book check; false when the dialog refused the right answer, as a program started without X's
        /// input method does (ProgramRunner.StartWithInputMethod): the message and the dialog are then closed.
        /// </summary>
        public static bool Answer(string Window)
        {
            ChooseEdition(Window);
            ProgramRunner.Press("Tab");
            ProgramRunner.Type(Isbn);
            ProgramRunner.Press("Tab");
            ProgramRunner.PressComposed(GetWordNumber());
            ProgramRunner.Press("Return");
            string Refused = ProgramRunner.WaitForWindow("알림", 3);
            if (Refused == "")
                return true;
            ProgramRunner.Key(Refused, "Return");
            while (ProgramRunner.WaitForWindow("알림", 0) != "")
                Thread.Sleep(100);
            Cancel(Window);
            while (ProgramRunner.WaitForWindow("독자 인증", 0) != "")
                Thread.Sleep(100);
            return false;
        }
    }
}
