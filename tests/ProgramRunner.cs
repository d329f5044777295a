using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Runs the suite's programs as a user would (mono, under the test run's X display) and
    /// answers their message boxes through xdotool.
    /// </summary>
    static class ProgramRunner
    {
        public static string BinFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string NewFolder()
        {
            string Folder = Path.Combine(Path.GetTempPath(), "suite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            return Folder;
        }

        /// <summary>
        /// A folder of its own holding the program with every assembly beside it in the test bin.
        /// </summary>
        public static string CopyProgram(string ExeName)
        {
            string Folder = NewFolder();
            foreach (string FullPath in Directory.GetFiles(BinFolder))
            {
                if (FullPath.EndsWith(".dll") || FullPath.EndsWith(".exe") || FullPath.EndsWith(".config"))
                    File.Copy(FullPath, Path.Combine(Folder, Path.GetFileName(FullPath)));
            }
            return Path.Combine(Folder, ExeName);
        }

        public static Process Start(string ExePath, string Arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(ExePath, Arguments);
            psi.UseShellExecute = false;
            psi.WorkingDirectory = Path.GetDirectoryName(ExePath);
            return Process.Start(psi);
        }

        /// <summary>
        /// Starts a program that takes Hangul through X's input method and gives it once its window Caption shows.
        /// Mono reads the pointer that XSetLocaleModifiers returns by its lowest byte, so about one start in sixteen
        /// takes it for a failure, says so and opens no input method: such a start is made again.
        /// </summary>
        public static Process StartWithInputMethod(string ExePath, string Arguments, string Caption)
        {
            while (true)
            {
                Process Proc = new Process() { StartInfo = new ProcessStartInfo(ExePath, Arguments) { UseShellExecute = false, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(ExePath) } };
                bool NoInputMethod = false;
                Proc.ErrorDataReceived += (sender, e) => NoInputMethod |= e.Data == "Could not set X locale modifiers";
                Proc.Start();
                Proc.BeginErrorReadLine();
                WaitForWindow(Caption);
                if (!NoInputMethod)
                    return Proc;
                Proc.Kill();
                Proc.WaitForExit();
                Proc.Dispose();
            }
        }

        public static int Run(string ExePath, string Arguments, int Seconds = 60)
        {
            using (Process Proc = Start(ExePath, Arguments))
            {
                if (!Proc.WaitForExit(Seconds * 1000))
                {
                    Proc.Kill();
                    throw new TimeoutException(ExePath + " " + Arguments + " did not end.");
                }
                return Proc.ExitCode;
            }
        }

        static string XDoTool(string Arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo("xdotool", Arguments);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.StandardOutputEncoding = System.Text.Encoding.UTF8;
            using (Process Proc = Process.Start(psi))
            {
                string Output = Proc.StandardOutput.ReadToEnd();
                Proc.WaitForExit();
                return Output.Trim();
            }
        }

        /// <summary>
        /// The titles of all windows; Mono gives each control a window titled with its text.
        /// </summary>
        public static string[] GetWindowNames()
        {
            return XDoTool("search --name .").Split('\n').Where(Id => Id != "").Select(Id => XDoTool("getwindowname " + Id)).ToArray();
        }

        /// <summary>
        /// Waits for a window whose title is Caption and gives its id, or "" when none shows.
        /// </summary>
        public static string WaitForWindow(string Caption, int Seconds = 30)
        {
            DateTime Until = DateTime.Now.AddSeconds(Seconds);
            do
            {
                foreach (string Id in XDoTool("search --name .").Split('\n'))
                {
                    if (Id != "" && XDoTool("getwindowname " + Id) == Caption)
                        return Id;
                }
                Thread.Sleep(300);
            } while (DateTime.Now < Until);
            return "";
        }

        /// <summary>
        /// Types the text into the window that has the focus.
        /// </summary>
        public static void Type(string Text)
        {
            XDoTool("type --delay 20 \"" + Text + "\"");
        }

        /// <summary>
        /// Gives the window the keyboard focus, so that Type and Press reach it.
        /// </summary>
        public static void Focus(string WindowId)
        {
            XDoTool("windowfocus " + WindowId);
            Thread.Sleep(300);
        }

        /// <summary>
        /// Presses keys (xdotool key names) through the X server into the window that has the focus.
        /// </summary>
        public static void Press(string Keys)
        {
            XDoTool("key --delay 50 " + Keys);
            Thread.Sleep(300);
        }

        /// <summary>
        /// Hangul typed by xdotool never reaches a Mono window; X's own input method enters it, as a Korean
        /// input method would: the programs started afterwards read XCOMPOSEFILE, which composes word N of
        /// Words from the keys Pause and N (PressComposed).
        /// </summary>
        public static void SetComposedWords(params string[] Words)
        {
            string FullPath = Path.Combine(NewFolder(), "Compose");
            File.WriteAllLines(FullPath, Words.Select((Word, i) => "<Pause> <" + (i + 1) + "> : \"" + Word + "\""));
            Environment.SetEnvironmentVariable("XCOMPOSEFILE", FullPath);
        }

        /// <summary>
        /// Enters word Number of SetComposedWords into the box that has the focus. X's input method composes for
        /// the box that had the focus when the program read the keys, so the program is first left to settle.
        /// </summary>
        public static void PressComposed(int Number)
        {
            Thread.Sleep(1000);
            Press("Pause " + Number);
        }

        /// <summary>
        /// Presses keys (xdotool key names) in the given window.
        /// </summary>
        public static void Key(string WindowId, string Keys)
        {
            XDoTool("key --window " + WindowId + " " + Keys);
        }
    }
}
