/*
 * Tests for CPrisaRio and its helpers: the XML client URLs, the grade rules, the server URL
 * choice, a registry-backed expiry counter, navigation HTML, daily log files and the SQL
 * connection. The counter test writes under a fresh registry section and deletes it afterwards.
 * The log test reads the file WriteLog produced beside the test binaries.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using JalbeZa;
using Microsoft.Win32;
using PrisaRio;
using Xunit;

namespace Tests
{
    public class PrisaRioTests
    {
        [Fact]
        public void GetXmlClient_points_at_the_tool_pages_with_or_without_a_trailing_slash()
        {
            // Both forms of the server, with and without a trailing slash, must give the same URLs
            // without a doubled slash before "tool".
            foreach (string Server in new[] { "http://127.0.0.1:8080", "http://127.0.0.1:8080/" })
            {
                CXmlClient Client = CPrisaRio.GetXmlClient(CPrisaRio.Const.DbNameWp, Server, true);
                Assert.Equal("http://127.0.0.1:8080/tool/Select.aspx", Client.UrlSelect);
                Assert.Equal("http://127.0.0.1:8080/tool/Update.aspx", Client.UrlUpdate);
                Assert.Equal("Wp", Client.DbName);
                Assert.True(Client.IsGet);
            }
            // The one-argument overload uses the database name "Web".
            Assert.Equal("Web", CPrisaRio.GetXmlClient("http://127.0.0.1:8080").DbName);
        }

        [Fact]
        public void IsInGrade_follows_the_grade_attribute_of_each_item()
        {
            // 각주: OneOnly, 그림: OneOrTwo, 글자 모양: TwoOrThree, 표: OneOrTwoOrThree
            Assert.Equal(new[] { true, false, false }, InGrades(WpResultHtmlItem.FootNote));
            Assert.Equal(new[] { true, true, false }, InGrades(WpResultHtmlItem.Picture));
            Assert.Equal(new[] { false, true, true }, InGrades(WpResultHtmlItem.CharShape));
            Assert.Equal(new[] { true, true, true }, InGrades(WpResultHtmlItem.Table));
            // Grades run from 1 to 3. Grade 4 is outside every item's set, even for Table, which
            // is in all three.
            Assert.False(CPrisaRio.IsInGrade(4, WpResultHtmlItem.Table));
        }

        static bool[] InGrades(WpResultHtmlItem Item)
        {
            return new[] { CPrisaRio.IsInGrade(1, Item), CPrisaRio.IsInGrade(2, Item), CPrisaRio.IsInGrade(3, Item) };
        }

        [Fact]
        public void GetUrlServer_gives_the_test_url_in_debug_mode_and_the_site_url_otherwise()
        {
            // The expected URL follows CInfo.IsDebugMode, so the same test holds in both debug and
            // release builds.
            Assert.Equal(CInfo.IsDebugMode ? "http://203.0.113.11:1" : "http://www.portal.example", CPrisaRio.GetUrlServer(SiteKinds.TestInternet));
        }

        [Fact]
        public void GetValidDateForComhwalWp_counts_up_past_730_days_and_refuses_at_the_maximum()
        {
            // A fresh GUID makes the section unique, so no count left over from another run can
            // change the result.
            string Section = "PrisaRioTests" + Guid.NewGuid().ToString("N");
            DateTime Published = new DateTime(2010, 10, 1);
            string ErrMsg;
            try
            {
                // Exactly 730 days after publication is still inside the limit. Neither this call
                // nor the next kind's call writes a count.
                Assert.True(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", Published.AddDays(730), out ErrMsg));
                Assert.True(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.ComhwalBrabeLornet_1, Section, 2, "Expired", DateTime.Now, out ErrMsg));
                Assert.Equal(0, CRegistry.GetSetting(Section, "Expired", 0));

                // Each check past 730 days returns true but raises the stored count by one. After
                // two calls it reads back "2", which equals the limit argument.
                Assert.True(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", Published.AddDays(731), out ErrMsg));
                Assert.True(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", Published.AddDays(731), out ErrMsg));
                Assert.Equal("2", CRegistry.GetSetting(Section, "Expired", 0));

                // Once the count has reached the limit of 2, the next late check returns false and
                // sets the error message.
                Assert.False(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", Published.AddDays(731), out ErrMsg));
                Assert.Equal("처음 출판일로부터 2년이 넘은 교재이므로 채점 프로그램을 종료합니다.", ErrMsg);
            }
            finally
            {
                // Removes the whole section key, with no error if it is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Section, false);
            }
        }

        [Fact]
        public void GetFullPath_links_the_parents_with_separators_drops_down_the_children_and_shows_the_current_as_text()
        {
            CInfoPathRoot Root = new CInfoPathRoot();
            Root.Parent.Add(new CInfoPathParent { Title = "홈", Description = "처음", Url = "/" });
            CInfoPathParent Board = new CInfoPathParent { Title = "게시판", Description = "글", Url = "/board", NewWindow = true };
            Board.Child.Add(new CInfoPathChild { Title = "공지", Description = "알림", Url = "/board/notice" });
            Board.Child.Add(new CInfoPathChild { Title = "질문", Description = "묻기", Url = "/board/qna" });
            Root.Parent.Add(Board);
            Root.Parent.Add(new CInfoPathParent { Title = "보기", Description = "지금", IsCurrent = true });

            string Html = CScriptNavigation.GetFullPath(Root);

            Assert.StartsWith("<ul  id=\"cssdropdown\">", Html);
            // Splitting on the separator item gives one piece per parent, so three parents need
            // exactly two separators.
            string[] Items = Html.Split(new[] { "<li class=\"separator\"><span>&gt;</span></li>" }, StringSplitOptions.None);
            Assert.Equal(3, Items.Length);
            Assert.Contains("<a title=\"처음\" href=\"/\" target=\"\">홈</a>", Items[0]);
            // A parent without children gets no nested list.
            Assert.DoesNotContain("<ul>", Items[0]);
            // NewWindow gives target "_blank"; otherwise target is empty.
            Assert.Contains("<a title=\"글\" href=\"/board\" target=\"_blank\">게시판</a>", Items[1]);
            // Children are listed inside their parent's item, one li per line, each followed by
            // Environment.NewLine.
            Assert.Contains("<ul><li><a title=\"알림\" href=\"/board/notice\" target=\"\">공지</a></li>" + Environment.NewLine
                + "<li><a title=\"묻기\" href=\"/board/qna\" target=\"\">질문</a></li>" + Environment.NewLine + "</ul>", Items[1]);
            // The current parent is shown as a span carrying its description as the title, not as
            // a link.
            Assert.Contains("<span title=\"지금\">보기</span>", Items[2]);
            Assert.EndsWith("</li></ul>", Items[2]);
        }

        [Fact]
        public void WriteLog_appends_to_the_days_log_file_under_Log_beside_the_program()
        {
            // The log file is named by the day's date followed by the log type and the service
            // type, in a Log folder beside the binaries.
            string FullPath = Path.Combine(ProgramRunner.BinFolder, "Log", DateTime.Now.ToString("yyyyMMdd") + "TestRealName.log");
            string Mark = Guid.NewGuid().ToString("N");

            CService.WriteLog(ServiceTypes.RealName, ServiceLogTypes.Test, "first " + Mark);
            CService.WriteLog(ServiceTypes.RealName, ServiceLogTypes.Test, "second " + Mark);

            string Log = File.ReadAllText(FullPath);
            // Both calls write to the same file, and the second entry comes after the first.
            Assert.True(Log.IndexOf("first " + Mark) < Log.IndexOf("second " + Mark));
            // Each entry starts with a line of equals signs followed by the date.
            Assert.Contains("===============================================\r\n" + DateTime.Now.ToString("yyyy-MM-dd"), Log);
        }

        [Fact]
        public void GetConnection_opens_the_database_on_localhost_and_fails_here_without_a_SQL_Server()
        {
            // The connection is opened at once, so the missing server shows up here as a
            // SqlException.
            Assert.Throws<SqlException>(() => CConnection.GetConnection("Web", "sa", "pw"));
        }
    }
}
