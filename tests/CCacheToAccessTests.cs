/*
 * Exercises CCacheToAccess against a fresh copy of the empty cache database found beside the
 * binaries, so each test starts with an empty cache and the shipped file is never written. The
 * theory runs once with DataTables and once with ADO recordsets. It saves procedure parameters and
 * procedure data, reads them back by the three-part key and by the joined key, and then removes
 * them. A second test serves a file from a local HTTP server and checks that the cache hands back
 * a local copy with the same bytes. A third test checks the message given when the database file
 * is absent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using PrisaRio;
using Xunit;

namespace Tests
{
    public class CCacheToAccessTests
    {
        /// <summary>
        /// A copy of the empty cache database that PrisaRio ships.
        /// </summary>
        static string CopyCacheMdb()
        {
            // Each call copies into a folder from ProgramRunner.NewFolder, so tests do not share
            // one database.
            string FullPath = Path.Combine(ProgramRunner.NewFolder(), "Cache.mdb");
            File.Copy(Path.Combine(ProgramRunner.BinFolder, "App_Data", "CacheToAccess", "Cache.mdb"), FullPath);
            return FullPath;
        }

        /// <summary>
        /// One row (Seq, Title) as the caller's procedure gives it: a DataTable, or an ADO recordset.
        /// </summary>
        static object MakeData(bool UseAdo, string Title)
        {
            // UseAdo matches the flag given to the CCacheToAccess constructor in the theory, so
            // the cache receives the form of data it was built for.
            if (!UseAdo)
            {
                DataTable Table = new DataTable();
                Table.Columns.Add("Seq", typeof(int));
                Table.Columns.Add("Title", typeof(string));
                Table.Rows.Add(1, Title);
                return Table;
            }

            // Fields are appended before Open on this unconnected recordset; AddNew then makes the
            // single row whose two fields are set below.
            ADODB.Recordset Rs = new ADODB.RecordsetClass();
            Rs.Fields.Append("Seq", ADODB.DataTypeEnum.adInteger);
            Rs.Fields.Append("Title", ADODB.DataTypeEnum.adVarWChar, 100);
            Rs.Open();
            Rs.AddNew();
            Rs.Fields["Seq"].Value = 1;
            Rs.Fields["Title"].Value = Title;
            return Rs;
        }

        static string GetTitle(object Data)
        {
            ADODB.Recordset Rs = Data as ADODB.Recordset;
            // Reads Title from whichever form the cache returned: the current row of a recordset,
            // or the first row of a DataTable.
            return (string)(Rs != null ? Rs.Fields["Title"].Value : ((DataTable)Data).Rows[0]["Title"]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Params_and_data_saved_by_procedure_read_back_changed_when_saved_again_until_removed(bool UseAdo)
        {
            CCacheToAccess Cache = new CCacheToAccess(CopyCacheMdb(), UseAdo);
            // The parameters are saved under the parts Web, uspGood and 7; their names, types and
            // values are all checked after the read.
            Cache.SaveParamByProcToCache("Web", "uspGood", "7", new[]
            {
                new SqlParameter("@Name", SqlDbType.NVarChar, 50) { Value = "홍길동" },
                new SqlParameter("@Count", SqlDbType.Int) { Value = 3 }
            });
            Cache.SaveDataByProcToCache("Web", "uspList", "", MakeData(UseAdo, "첫 글"));
            // A second save under the same key replaces the first one, which is why the read below
            // expects the second title.
            Cache.SaveDataByProcToCache("Web", "uspList", "", MakeData(UseAdo, "바뀐 글"));

            SqlParameter[] Params = Cache.GetCachedParam("Web", "uspGood", "7");
            // The names come back without the leading '@' they were saved with.
            Assert.Equal(new[] { "Name", "Count" }, Params.Select(p => p.ParameterName).ToArray());
            Assert.Equal(new[] { SqlDbType.NVarChar, SqlDbType.Int }, Params.Select(p => p.SqlDbType).ToArray());
            Assert.Equal(new object[] { "홍길동", 3 }, Params.Select(p => p.Value).ToArray());
            Assert.Equal("바뀐 글", GetTitle(Cache.GetCachedData("Web", "uspList", "")));

            // Removing the parameter entry leaves the data entry under uspList in place.
            Cache.Remove("Web", "uspGood", "7");
            Assert.Null(Cache.GetCachedParam("Web", "uspGood", "7"));
            // The one-string overload takes the three parts joined with '@'; an empty third part
            // leaves a trailing '@'.
            Assert.Equal("바뀐 글", GetTitle(Cache.GetCachedData("Web@uspList@")));
            // Removing a key that is already gone throws; Assert.Throws demands exactly Exception,
            // and the message names the joined key.
            Exception ex = Assert.Throws<Exception>(() => Cache.Remove("Web@uspGood@7"));
            Assert.Equal("Key = 'Web@uspGood@7' 조건에 해당하는 행이 없습니다.", ex.Message);
        }

        [Fact]
        public void An_internet_file_saved_to_the_cache_reads_back_as_a_local_file()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                // The cast wraps each index to a byte, so the 3000 values repeat the range 0 to
                // 255.
                byte[] Image = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
                Directory.CreateDirectory(Path.Combine(Server.Folder, "images"));
                File.WriteAllBytes(Path.Combine(Server.Folder, "images", "logo.png"), Image);
                string Url = Server.UrlHttp + "/images/logo.png";
                CCacheToAccess Cache = new CCacheToAccess(CopyCacheMdb(), false);

                // Before the file is saved, the lookup gives an empty string rather than null.
                Assert.Equal("", Cache.GetCachedInternetFullPath(Url));
                Cache.SaveInternetFileToCache(Url);

                Assert.Equal(Image, File.ReadAllBytes(Cache.GetCachedInternetFullPath(Url)));
            }
        }

        [Fact]
        public void A_missing_cache_file_is_refused_with_its_message()
        {
            // The folder is new and nothing is copied into it, so the database file does not
            // exist.
            string FullPath = Path.Combine(ProgramRunner.NewFolder(), "Cache.mdb");
            Exception ex = Assert.Throws<Exception>(() => new CCacheToAccess(FullPath, false).GetCachedData("k"));
            Assert.Equal(FullPath + " 파일이 존재하지 않습니다.", ex.Message);
        }
    }
}
