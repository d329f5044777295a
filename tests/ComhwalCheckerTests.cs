/*
 * Tests ComhwalChecker's CCommon and CConfig: finding and copying a series' data for an exam,
 * checking the file versions of Office programs, opening the cache database, and building paths
 * beside the assembly. GetDataFolderCreatedForExam uses the process's current folder and windir,
 * so the class joins a collection with parallel runs turned off, and restores both values in
 * finally. Series numbers are random six-digit values, so each test works in a User folder of its
 * own beside the program and deletes it afterwards. MakeProgram emits a tiny assembly whose
 * version resource carries a chosen file version, so the version checks read a known number.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using ComhwalChecker;
using MsOfficeUtil;
using Xunit;
using CCommon = ComhwalChecker.CCommon;

namespace Tests
{
    /// <summary>
    /// GetDataFolderCreatedForExam works in the current folder and reads %windir%, which belong to
    /// the whole process: no other test runs beside this collection.
    /// </summary>
    [CollectionDefinition("Process environment", DisableParallelization = true)]
    public class ProcessEnvironmentCollection
    {
    }

    [Collection("Process environment")]
    public class ComhwalCheckerTests
    {
        /// <summary>
        /// Every User, Caches and config path the tests expect is built relative to the folder of
        /// the ComhwalChecker assembly.
        /// </summary>
        static readonly string AppFolder = Path.GetDirectoryName(typeof(CCommon).Assembly.Location);

        /// <summary>
        /// A series number of its own, whose User folder beside the program is removed afterwards.
        /// </summary>
        static int NewSeriesSeq()
        {
            // Next excludes its upper bound, so values run from 100000 to 999998.
            return new Random().Next(100000, 999999);
        }

        [Fact]
        public void GetDataFolderCreatedForExam_copies_the_series_data_into_an_emptied_folder_at_the_Windows_drive_root()
        {
            int SeriesSeq = NewSeriesSeq();
            string UserSeriesFolder = Path.Combine(AppFolder, "User", SeriesSeq.ToString());
            // The source is User/<seq>/Excel/01, holding one file and one subfolder that itself
            // holds a file.
            string SourceFolder = Path.Combine(UserSeriesFolder, "Excel", "01", "sub");
            Directory.CreateDirectory(SourceFolder);
            File.WriteAllText(Path.Combine(UserSeriesFolder, "Excel", "01", "문제.xls"), "q");
            File.WriteAllText(Path.Combine(SourceFolder, "b.txt"), "b");
            string CurrentFolder = ProgramRunner.NewFolder();
            string OldCurrentFolder = Environment.CurrentDirectory;
            string OldWindir = Environment.GetEnvironmentVariable("windir");
            try
            {
                // As on Windows; this platform sees no root in "C:\Windows", so the root is the current folder's.
                Environment.SetEnvironmentVariable("windir", @"C:\Windows");
                Environment.CurrentDirectory = CurrentFolder;
                // Expected is therefore a relative path; FullPath below gives its full form under
                // CurrentFolder.
                string Expected = Path.Combine(Path.GetPathRoot(@"C:\Windows"), "컴활 문제");
                // Stale content is put there first, so the call must empty the folder: afterwards
                // only sub and 문제.xls may remain.
                Directory.CreateDirectory(Path.Combine(Expected, "old"));
                File.WriteAllText(Path.Combine(Expected, "old.txt"), "old");

                // The source is given as a UNC path; the files that arrive come from User/<seq>
                // beside the program, so the part from \User\<seq> on is what locates them.
                string Folder = CCommon.GetDataFolderCreatedForExam(SeriesSeq, @"\\server\TestInternet\User\" + SeriesSeq + @"\Excel\01");

                Assert.Equal(Expected, Folder);
                string FullPath = Path.Combine(CurrentFolder, "컴활 문제");
                // Exactly one folder and one file remain, so the old folder and old.txt were
                // removed, and the nested b.txt was copied with its content.
                Assert.Equal(new[] { Path.Combine(FullPath, "sub") }, Directory.GetDirectories(FullPath));
                Assert.Equal(new[] { Path.Combine(FullPath, "문제.xls") }, Directory.GetFiles(FullPath));
                Assert.Equal("b", File.ReadAllText(Path.Combine(FullPath, "sub", "b.txt")));

                // A path without \User\<seq> in it throws, and the message quotes the path and the
                // missing segment.
                Exception ex = Assert.Throws<Exception>(() => CCommon.GetDataFolderCreatedForExam(SeriesSeq, @"\\server\TestInternet\Data\01"));
                Assert.Equal(@"'\\server\TestInternet\Data\01'에서 '\User\" + SeriesSeq + "' 폴더를 찾을 수 없습니다.", ex.Message);
            }
            finally
            {
                // The current folder and windir are restored before the folders are deleted, so no
                // later test sees the changed values.
                Environment.CurrentDirectory = OldCurrentFolder;
                Environment.SetEnvironmentVariable("windir", OldWindir);
                Directory.Delete(UserSeriesFolder, true);
                Directory.Delete(CurrentFolder, true);
            }
        }

        [Fact]
        public void GetUserSeriesFolder_and_GetCheckAllowed_follow_the_User_folders_beside_the_program()
        {
            int SeriesSeq = NewSeriesSeq();
            string UserSeriesFolder = Path.Combine(AppFolder, "User", SeriesSeq.ToString());
            // With no User folder for the series, the result is the fixed D:\My\Data path plus the
            // number; once the folder exists, the folder beside the program is returned instead.
            Assert.Equal(@"D:\My\Data\TestInternet\User\" + SeriesSeq, CCommon.GetUserSeriesFolder(SeriesSeq));
            Assert.False(CCommon.GetCheckAllowed(SeriesSeq, DBTypes.Excel));

            Directory.CreateDirectory(Path.Combine(UserSeriesFolder, "Excel"));
            try
            {
                Assert.Equal(UserSeriesFolder, CCommon.GetUserSeriesFolder(SeriesSeq));
                // The check is allowed only for a type whose subfolder exists: Excel here, but not
                // Access.
                Assert.True(CCommon.GetCheckAllowed(SeriesSeq, DBTypes.Excel));
                Assert.False(CCommon.GetCheckAllowed(SeriesSeq, DBTypes.Access));
            }
            finally
            {
                Directory.Delete(UserSeriesFolder, true);
            }
        }

        /// <summary>
        /// A small program file carrying FileVersion, as an Office program's file does.
        /// </summary>
        static string MakeProgram(string Folder, string FileName, string FileVersion)
        {
            // The GUID makes each assembly name unique, so repeated calls in one AppDomain do not
            // clash, while the file on disk keeps the name it was given.
            string Name = Path.GetFileNameWithoutExtension(FileName) + Guid.NewGuid().ToString("N");
            AssemblyBuilder Asm = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(Name), AssemblyBuilderAccess.Save, Folder);
            // The version resource is built from the assembly's attributes, this one included, so
            // the saved file reports FileVersion.
            Asm.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { FileVersion }));
            Asm.DefineVersionInfoResource();
            // The module's file name equals the program's file name, so Save writes a single file
            // with that name into Folder.
            Asm.DefineDynamicModule(Name, FileName);
            Asm.Save(FileName);
            return Path.Combine(Folder, FileName);
        }

        [Fact]
        public void IsValidOfficeVersion_refuses_an_Office_2007_program_below_SP2_with_the_download_address()
        {
            string Folder = ProgramRunner.NewFolder();
            // Build 6214 lies below build 6423, the SP2 build named in the message, and 6423 meets
            // it.
            string Old = MakeProgram(Folder, "EXCEL.EXE", "12.0.6214.1000");
            string Sp2 = MakeProgram(Folder, "MSACCESS.EXE", "12.0.6423.1000");
            string ErrMsg, Sp2Url;

            // The first version and path are for Excel, the second for Access; the Excel program
            // below SP2 fails, and the message names it, its path and both versions, with the
            // download address set between blank lines.
            Assert.False(CCommon.IsValidOfficeVersion(OfficeVersion._12_2007, OfficeVersion._12_2007, Old, Sp2, out ErrMsg, out Sp2Url));
            Assert.StartsWith("엑셀 2007(경로: " + Old + ")의 버전(12.0.6214.1000)이 SP2(12.0.6423.0)보다 낮습니다.", ErrMsg);
            Assert.Contains("\r\n\r\n" + Sp2Url + "\r\n\r\n", ErrMsg);
            Assert.StartsWith("http://www.microsoft.com/downloads/", Sp2Url);

            // With Excel at version 14 and no path, only the Access 2007 program is checked, and
            // the message names Access.
            Assert.False(CCommon.IsValidOfficeVersion(OfficeVersion._14_2010, OfficeVersion._12_2007, "", Old, out ErrMsg, out Sp2Url));
            Assert.StartsWith("액세스 2007", ErrMsg);

            // Excel at SP2 together with Access 2003 and an empty path passes, and ErrMsg is an
            // empty string rather than null.
            Assert.True(CCommon.IsValidOfficeVersion(OfficeVersion._12_2007, OfficeVersion._11_2003, Sp2, "", out ErrMsg, out Sp2Url));
            Assert.Equal("", ErrMsg);
        }

        [Fact]
        public void IsRecordsetUsable_opens_the_cache_database_and_refuses_a_wrong_path()
        {
            // The file is a DataSet written as XML with its schema, holding one table, Cache, with
            // columns Key and Content; the call below accepts it.
            string Mdb = Path.Combine(ProgramRunner.NewFolder(), "Cache.mdb");
            DataSet Database = new DataSet();
            DataTable Cache = Database.Tables.Add("Cache");
            Cache.Columns.Add("Key");
            Cache.Columns.Add("Content");
            Database.WriteXml(Mdb, XmlWriteMode.WriteSchema);
            string ErrMsg;

            Assert.True(CCommon.IsRecordsetUsable(Mdb, OfficeVersion._12_2007, out ErrMsg));
            Assert.Equal("", ErrMsg);

            // On failure the message is a fixed text, two newlines, and the connection string that
            // was tried, which includes the Data Source path.
            Assert.False(CCommon.IsRecordsetUsable(Mdb + ".none", OfficeVersion._12_2007, out ErrMsg));
            Assert.StartsWith("Access 파일을 열기 위해 다음 Connection String을 사용했으나 실패했으므로 채점이 불가능합니다.\n\n", ErrMsg);
            Assert.Contains("Data Source=" + Mdb + ".none;", ErrMsg);
        }

        [Fact]
        public void CConfig_gives_the_config_files_and_the_series_cache_beside_the_assembly()
        {
            // Series 3 maps to Caches/3/Cache.mdb, and both config files lie directly beside the
            // assembly.
            CConfig Config = new CConfig(3);

            Assert.Equal(Path.Combine(AppFolder, "Config.xml"), Config.ConfigFullPath);
            Assert.Equal(Path.Combine(AppFolder, "ConfigTester.xml"), Config.ConfigTesterFullPath);
            Assert.Equal(Path.Combine(AppFolder, "Caches", "3", "Cache.mdb"), Config.CacheMdbFullPath);
        }
    }
}
