/*
 * Exercises the update flow on disk: MakeUpdateSource builds a source folder whose TOC.xml has
 * date, folder, version and zip items, and MakeMainProgram builds a shell script posing as
 * main.exe that records the arguments it is started with. Some tests call CUpdate.GetToc,
 * GetUpdateInfo and UpdateFile directly; the rest run AutoUpdate.exe through ProgramRunner with
 * the File method over a zip, or with Http and Tcp against a StandInServerRunner. ReadStarted then
 * waits for the script's output, and AssertUpdatedAndStarted checks what the update left. Runs
 * that end in a message box go through RunAnsweringMessage and are checked through their Log
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using AutoUpdateUtil;
using JalbeZa;
using Xunit;

namespace Tests
{
    public class AutoUpdateTests
    {
        /// <summary>
        /// Every source file gets this last write time, and the TOC states times to the second as
        /// yyyyMMddHHmmss. AssertUpdatedAndStarted expects a.txt to carry exactly this value after
        /// an update.
        /// </summary>
        static readonly DateTime Old = new DateTime(2020, 1, 2, 3, 4, 6);

        /// <summary>
        /// An update folder: a.txt (by date), data\ (a folder by date, skip* left out; the list ends
        /// with ';', as a hand-written one may), JalbeZa.dll (by version) and z.txt (zipped).
        /// </summary>
        static string MakeUpdateSource()
        {
            string Folder = ProgramRunner.NewFolder();
            Directory.CreateDirectory(Path.Combine(Folder, "data", "sub"));
            File.WriteAllText(Path.Combine(Folder, "a.txt"), "new a");
            File.WriteAllText(Path.Combine(Folder, "data", "d1.txt"), "d1");
            File.WriteAllText(Path.Combine(Folder, "data", "sub", "d2.txt"), "d2");
            // Its name matches the "skip" entry of disallowed_file_list, so it must appear neither
            // in the expanded TOC nor in an updated folder.
            File.WriteAllText(Path.Combine(Folder, "data", "skipme.txt"), "skip");
            File.WriteAllText(Path.Combine(Folder, "z.txt"), "zz");
            File.Copy(Path.Combine(ProgramRunner.BinFolder, "JalbeZa.dll"), Path.Combine(Folder, "JalbeZa.dll"));
            // This runs after every file is written, because writing a file resets its time.
            // TOC.xml is written afterwards and keeps the current time.
            foreach (string FullPath in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
                File.SetLastWriteTime(FullPath, Old);
            File.WriteAllText(Path.Combine(Folder, "TOC.xml"), "<body>"
                + "<item type=\"file\" filename=\"a.txt\" overwriteby=\"date\" />"
                + "<item type=\"folder\" folder=\"data\" path=\"data\" overwriteby=\"date\" disallowed_file_list=\"skip;\" />"
                + "<item type=\"file\" filename=\"JalbeZa.dll\" overwriteby=\"version\" />"
                + "<item type=\"file\" filename=\"z.txt\" zip=\"1\" overwriteby=\"date\" />"
                + "</body>");
            return Folder;
        }

        static string GetToc(string Folder)
        {
            string ErrMsg;
            // An empty ErrMsg means success, so any TOC problem fails the calling test here rather
            // than later.
            string Toc = CUpdate.GetToc(Path.Combine(Folder, "TOC.xml"), out ErrMsg);
            Assert.Equal("", ErrMsg);
            return Toc;
        }

        [Fact]
        public void GetToc_expands_folders_zips_entries_and_GetUpdateInfo_lists_the_files_that_differ()
        {
            string Source = MakeUpdateSource();
            XmlDocument Doc = new XmlDocument();
            Doc.LoadXml(GetToc(Source));
            // Every child of body is taken as an element, one per file once folders are expanded.
            var Items = Doc.DocumentElement.ChildNodes.Cast<XmlElement>().ToList();

            // The names are sorted by ordinal order, so the check does not depend on TOC order.
            // Ordinal order puts 'J' (74) before '_' (95) before 'a' (97), which gives
            // JalbeZa.dll, then _AU_z.20200102030406.zip, then a.txt, d1.txt and d2.txt. The data
            // item expanded into d1.txt and sub/d2.txt, while skipme.txt was left out.
            Assert.Equal(new[] { "JalbeZa.dll", "_AU_z." + Old.ToString("yyyyMMddHHmmss") + ".zip", "a.txt", "d1.txt", "d2.txt" },
                Items.Select(e => e.GetAttribute("filename")).OrderBy(n => n, StringComparer.Ordinal).ToArray());
            XmlElement d2 = Items.Single(e => e.GetAttribute("filename") == "d2.txt");
            // The folder is given relative to the source root with forward slashes, whatever the
            // platform.
            Assert.Equal("data/sub", d2.GetAttribute("folder"));
            // The size is the byte length of the content "d2".
            Assert.Equal("2", d2.GetAttribute("filesize"));
            Assert.Equal(Old.ToString("yyyyMMddHHmmss"), d2.GetAttribute("yyyymmddhhnnss"));
            Assert.Equal("1.0.0.0", Items.Single(e => e.GetAttribute("filename") == "JalbeZa.dll").GetAttribute("version"));
            // Expanding the zip item leaves the zip beside the source files, named from z.txt and
            // its time.
            Assert.True(File.Exists(Path.Combine(Source, "_AU_z." + Old.ToString("yyyyMMddHHmmss") + ".zip")));

            // In the target, a.txt is a day older and should be listed. d1.txt matches by time and
            // should not be listed. JalbeZa.dll is the same assembly, so its version matches and
            // it is skipped. d2.txt and the zip are missing and should be listed.
            string Target = ProgramRunner.NewFolder();
            File.WriteAllText(Path.Combine(Target, "a.txt"), "old a");
            File.SetLastWriteTime(Path.Combine(Target, "a.txt"), Old.AddDays(-1));
            Directory.CreateDirectory(Path.Combine(Target, "data"));
            File.Copy(Path.Combine(Source, "data", "d1.txt"), Path.Combine(Target, "data", "d1.txt"));
            File.SetLastWriteTime(Path.Combine(Target, "data", "d1.txt"), Old);
            File.Copy(Path.Combine(Source, "JalbeZa.dll"), Path.Combine(Target, "JalbeZa.dll"));

            // Only the folder of the main program path matters here; main.exe itself need not
            // exist.
            List<CUpdateInfo> List = CUpdate.GetUpdateInfo(Source, Path.Combine(Target, "main.exe"), GetToc(Source));

            // The result keeps TOC order: a.txt comes first, then data's d2.txt, then the zip
            // entry for z.txt.
            Assert.Equal(new[] { "a.txt", "d2.txt", "_AU_z." + Old.ToString("yyyyMMddHHmmss") + ".zip" }, List.Select(u => u.FileName).ToArray());
            Assert.True(List[2].IsZip);
            Assert.Equal("data/sub", List[1].UpdateFolder);
            // Path.GetFullPath lets a path built from the TOC's "data/sub" compare equal to one
            // built with Path.Combine.
            Assert.Equal(Path.Combine(Target, "data", "sub", "d2.txt"), Path.GetFullPath(List[1].FullPathToUpdate));
        }

        [Fact]
        public void UpdateFile_makes_the_shortcut_of_a_toc_shortcut_entry()
        {
            string Folder = ProgramRunner.NewFolder();
            // The path attribute names the folder that receives the shortcut; target_path is
            // joined with the main program's folder, as the TargetPath check below shows.
            string Toc = "<body><item type=\"shortcut\" filename=\"App.lnk\" path=\"" + Folder + "\" target_path=\"main.exe\""
                + " arguments=\"/auto\" description=\"앱\" /></body>";
            List<CUpdateInfo> List = CUpdate.GetUpdateInfo(Folder, Path.Combine(Folder, "main.exe"), Toc);
            CUpdate Update = new CUpdate();
            Exception Failed = null;
            Update.FailedToUpdate += (sender, e) => Failed = e.GetException();

            string FullPathToRun, Argument, GroupFolderToOpen;
            Update.UpdateFile(Path.Combine(Folder, "main.exe"), "", List, out FullPathToRun, out Argument, out GroupFolderToOpen);

            Assert.Null(Failed);
            // The shortcut entry's path comes back as the group folder to open.
            Assert.Equal(Folder, GroupFolderToOpen);
            // The shortcut is read back as text and searched for its TargetPath, Arguments and
            // Description entries, so the non-ASCII description must survive the round trip.
            string Shortcut = File.ReadAllText(Path.Combine(Folder, "App.lnk"));
            Assert.Contains("TargetPath=" + Folder + @"\main.exe", Shortcut);
            Assert.Contains("Arguments=/auto", Shortcut);
            Assert.Contains("Description=앱", Shortcut);
        }

        /// <summary>
        /// A main program that writes the arguments it was started with into started.txt.
        /// </summary>
        static string MakeMainProgram()
        {
            string Folder = ProgramRunner.NewFolder();
            string Main = Path.Combine(Folder, "main.exe");
            // The script changes to its own folder so that started.txt lands beside it whatever
            // the working directory. It writes started.tmp first and then renames it, so
            // ReadStarted never sees a half-written file.
            File.WriteAllText(Main, "#!/bin/sh\ncd \"$(dirname \"$0\")\"\necho \"$@\" > started.tmp\nmv started.tmp started.txt\n");
            // Without the execute bit the script could not be started as the main program.
            ProgramRunner.Run("chmod", "+x \"" + Main + "\"");
            File.WriteAllText(Path.Combine(Folder, "a.txt"), "old a");
            // a.txt is a day older than the source's copy, so a date-based update replaces it.
            File.SetLastWriteTime(Path.Combine(Folder, "a.txt"), Old.AddDays(-1));
            return Main;
        }

        /// <summary>
        /// The arguments the main program was started with; it runs on after AutoUpdate ends, so
        /// its file is waited for.
        /// </summary>
        static string ReadStarted(string MainFolder)
        {
            string FullPath = Path.Combine(MainFolder, "started.txt");
            CFile.WaitForFileCreation(FullPath, 10);
            return File.ReadAllText(FullPath);
        }

        static string MakeUpdateZip()
        {
            string Source = MakeUpdateSource();
            string UpdateFolder = ProgramRunner.NewFolder();
            // The whole source folder, TOC.xml included, is zipped. The File method is pointed at
            // the folder that holds Update.zip.
            new CSharpZipHelper().CreateZip(Path.Combine(UpdateFolder, "Update.zip"), "*", SearchOption.AllDirectories, Source);
            return UpdateFolder;
        }

        /// <summary>
        /// The code tells a bare name from a path by its backslash, so the path is given with one.
        /// </summary>
        static string WithBackslash(string FullPath)
        {
            // For example, /tmp/f/main.exe becomes /tmp/f\main.exe.
            return Path.GetDirectoryName(FullPath) + @"\" + Path.GetFileName(FullPath);
        }

        /// <summary>
        /// What an update from MakeUpdateSource leaves in the main program's folder, and the start.
        /// </summary>
        static void AssertUpdatedAndStarted(string MainFolder)
        {
            // echo ends with a newline. AutoUpdate passes /auto ahead of the MainProgramArguments
            // it was given.
            Assert.Equal("/auto hello\n", ReadStarted(MainFolder));
            Assert.Equal("new a", File.ReadAllText(Path.Combine(MainFolder, "a.txt")));
            // The update carries the source file's time over, not only its content.
            Assert.Equal(Old, File.GetLastWriteTime(Path.Combine(MainFolder, "a.txt")));
            Assert.Equal("d2", File.ReadAllText(Path.Combine(MainFolder, "data", "sub", "d2.txt")));
            Assert.False(File.Exists(Path.Combine(MainFolder, "data", "skipme.txt")));
            Assert.Equal("zz", File.ReadAllText(Path.Combine(MainFolder, "z.txt")));
            Assert.True(File.Exists(Path.Combine(MainFolder, "JalbeZa.dll")));
        }

        /// <summary>
        /// Runs the program, answers the message box titled 알림 and waits for the program to end.
        /// </summary>
        static void RunAnsweringMessage(string Exe, string Args)
        {
            using (var Proc = ProgramRunner.Start(Exe, Args))
            {
                try
                {
                    string Window = ProgramRunner.WaitForWindow("알림");
                    Assert.NotEqual("", Window);
                    ProgramRunner.Key(Window, "Return");
                    Assert.True(Proc.WaitForExit(30000));
                }
                finally
                {
                    // The kill runs even when an assertion fails, so a program still waiting on
                    // its message box is not left behind.
                    if (!Proc.HasExited)
                        Proc.Kill();
                }
            }
        }

        /// <summary>
        /// Everything the program copied by ProgramRunner.CopyProgram wrote into its Log folder.
        /// </summary>
        static string ReadLog(string Exe)
        {
            // The text of the files is joined in the order Directory.GetFiles returns them.
            return string.Concat(Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Exe), "Log")).Select(File.ReadAllText));
        }

        [Fact]
        public void AutoUpdate_File_updates_the_main_program_folder_then_starts_it_and_finds_nothing_the_second_time()
        {
            string Main = MakeMainProgram();
            string MainFolder = Path.GetDirectoryName(Main);
            string UpdateFolder = MakeUpdateZip();
            string Args = "/UpdateMethod File /UpdateUrl \"" + UpdateFolder + "\" /MainProgramFullPath \"" + WithBackslash(Main) + "\" /MainProgramArguments hello";

            Assert.Equal(0, ProgramRunner.Run(Path.Combine(ProgramRunner.BinFolder, "AutoUpdate.exe"), Args));

            AssertUpdatedAndStarted(MainFolder);

            // Deleting started.txt makes the second ReadStarted wait for a new start rather than
            // read the first one.
            File.Delete(Path.Combine(MainFolder, "started.txt"));
            // The time of every file after the first update is recorded; a second run that finds
            // nothing to update must leave each of these times unchanged.
            var Before = Directory.GetFiles(MainFolder, "*", SearchOption.AllDirectories).ToDictionary(f => f, File.GetLastWriteTime);

            Assert.Equal(0, ProgramRunner.Run(Path.Combine(ProgramRunner.BinFolder, "AutoUpdate.exe"), Args));

            Assert.Equal("/auto hello\n", ReadStarted(MainFolder));
            foreach (var kv in Before)
                Assert.Equal(kv.Value, File.GetLastWriteTime(kv.Key));
        }

        [Fact]
        public void AutoUpdate_shows_its_error_message_with_neither_arguments_nor_config()
        {
            RunAnsweringMessage(ProgramRunner.CopyProgram("AutoUpdate.exe"), "");
        }

        [Fact]
        public void AutoUpdate_Http_updates_the_main_program_folder_from_the_server_then_starts_it()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                Directory.Move(MakeUpdateSource(), Path.Combine(Server.Folder, "app"));
                string Main = MakeMainProgram();
                string Args = "/UpdateMethod Http /UpdateUrl " + Server.UrlHttp + "/app /MainProgramFullPath \"" + WithBackslash(Main) + "\" /MainProgramArguments hello";

                Assert.Equal(0, ProgramRunner.Run(Path.Combine(ProgramRunner.BinFolder, "AutoUpdate.exe"), Args));

                AssertUpdatedAndStarted(Path.GetDirectoryName(Main));
            }
        }

        [Fact]
        public void AutoUpdate_Http_downloads_an_exe_it_cannot_overwrite_beside_it_once_and_goes_on()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                Directory.CreateDirectory(Path.Combine(Server.Folder, "app"));
                File.WriteAllText(Path.Combine(Server.Folder, "app", "tool.exe"), "new tool");
                File.WriteAllText(Path.Combine(Server.Folder, "app", "TOC.xml"), "<body><item type=\"file\" filename=\"tool.exe\" overwriteby=\"always\" /></body>");
                string Main = MakeMainProgram();
                string MainFolder = Path.GetDirectoryName(Main);
                // A running program's file can't be overwritten on Windows; here tool.exe links into a missing folder.
                ProgramRunner.Run("ln", "-s /none/tool.exe \"" + Path.Combine(MainFolder, "tool.exe") + "\"");
                string Args = "/UpdateMethod Http /UpdateUrl " + Server.UrlHttp + "/app /MainProgramFullPath \"" + WithBackslash(Main) + "\" /MainProgramArguments hello";

                Assert.Equal(0, ProgramRunner.Run(Path.Combine(ProgramRunner.BinFolder, "AutoUpdate.exe"), Args, 30));

                Assert.Equal("/auto hello\n", ReadStarted(MainFolder));
                // The new content lands beside the unwritable file under the name "tool (1).exe".
                // The next check shows it is written only once.
                Assert.Equal("new tool", File.ReadAllText(Path.Combine(MainFolder, "tool (1).exe")));
                Assert.False(File.Exists(Path.Combine(MainFolder, "tool (2).exe")));
            }
        }

        [Fact]
        public void GetAutoUpdateProc_finds_the_running_program_by_its_name()
        {
            // The test host itself must be among the processes found, which holds only if the
            // lookup goes by the running program's own name.
            Assert.Contains(Process.GetCurrentProcess().Id, AutoUpdate.CCommon.GetAutoUpdateProc().Select(Proc => Proc.Id));
        }

        [Fact]
        public void AutoUpdate_Http_with_no_server_tries_TocReceiveTryCount_times_shows_its_message_and_starts_the_main_program()
        {
            string Exe = ProgramRunner.CopyProgram("AutoUpdate.exe");
            string Main = MakeMainProgram();
            // FreePort gives a port with nothing listening, so every TOC request fails. With a try
            // count of 3 the log shows tries 0, 1 and 2.
            string Args = "/UpdateMethod Http /UpdateUrl http://127.0.0.1:" + StandInServerRunner.FreePort() + "/app /TocReceiveTryCount 3"
                + " /MainProgramFullPath \"" + WithBackslash(Main) + "\" /MainProgramArguments hello";

            RunAnsweringMessage(Exe, Args);

            Assert.Equal("/auto hello\n", ReadStarted(Path.GetDirectoryName(Main)));
            Assert.Equal(new[] { "nTry:0", "nTry:1", "nTry:2" }, Regex.Matches(ReadLog(Exe), "nTry:[0-9]+").Cast<Match>().Select(m => m.Value).ToArray());
        }

        [Fact]
        public void AutoUpdate_Tcp_updates_the_main_program_folder_from_the_server_then_starts_it()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                Directory.Move(MakeUpdateSource(), Path.Combine(Server.Folder, "app"));
                string Main = MakeMainProgram();
                string Args = "/UpdateMethod Tcp /UpdateUrl 127.0.0.1 /PortMessageSyncToConnect " + Server.PortTcp + " /FolderForUpdate app"
                    + " /MainProgramFullPath \"" + WithBackslash(Main) + "\" /MainProgramArguments hello";

                Assert.Equal(0, ProgramRunner.Run(Path.Combine(ProgramRunner.BinFolder, "AutoUpdate.exe"), Args));

                AssertUpdatedAndStarted(Path.GetDirectoryName(Main));
            }
        }

        [Fact]
        public void AutoUpdate_Tcp_for_a_folder_with_no_TOC_shows_the_server_error_text_and_starts_the_main_program()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                string Exe = ProgramRunner.CopyProgram("AutoUpdate.exe");
                string Main = MakeMainProgram();
                string Args = "/UpdateMethod Tcp /UpdateUrl 127.0.0.1 /PortMessageSyncToConnect " + Server.PortTcp + " /FolderForUpdate none"
                    + " /MainProgramFullPath \"" + WithBackslash(Main) + "\" /MainProgramArguments hello";

                RunAnsweringMessage(Exe, Args);

                Assert.Equal("/auto hello\n", ReadStarted(Path.GetDirectoryName(Main)));
                Assert.Contains(Path.Combine(Server.Folder, "none", "TOC.xml"), ReadLog(Exe));
            }
        }

        [Fact]
        public void AutoUpdate_reads_AutoUpdateConfig_xml_and_IgnoreXml_lets_the_command_line_win()
        {
            string Exe = ProgramRunner.CopyProgram("AutoUpdate.exe");
            string FromXml = MakeMainProgram();
            string FromCmd = MakeMainProgram();
            string UpdateFolder = MakeUpdateZip();
            // The config file sits beside the copied program and names the other main program,
            // with the argument xml.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Exe), "AutoUpdateConfig.xml"), "<config><UpdateMethod>File</UpdateMethod>"
                + "<UpdateUrl>" + UpdateFolder + "</UpdateUrl><MainProgramFullPath>" + WithBackslash(FromXml) + "</MainProgramFullPath>"
                + "<MainProgramArguments>xml</MainProgramArguments></config>");
            string Cmd = "/UpdateMethod File /UpdateUrl \"" + UpdateFolder + "\" /MainProgramFullPath \"" + WithBackslash(FromCmd) + "\" /MainProgramArguments cmd";

            // Without /IgnoreXml the config wins: the program from the XML starts with "xml", and
            // the one named on the command line is not started.
            Assert.Equal(0, ProgramRunner.Run(Exe, Cmd));
            Assert.Equal("/auto xml\n", ReadStarted(Path.GetDirectoryName(FromXml)));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(FromCmd), "started.txt")));

            // With /IgnoreXml 1 the command line is used instead; its main program starts, and its
            // folder gets the update too.
            Assert.Equal(0, ProgramRunner.Run(Exe, Cmd + " /IgnoreXml 1"));
            Assert.Equal("/auto cmd\n", ReadStarted(Path.GetDirectoryName(FromCmd)));
            Assert.Equal("new a", File.ReadAllText(Path.Combine(Path.GetDirectoryName(FromCmd), "a.txt")));
        }
    }
}
