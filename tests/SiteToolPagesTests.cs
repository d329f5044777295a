/*
 * Tests for the clients of the /tool pages, run against the server that StandInServerRunner starts
 * over a fresh folder. CUploadClient reports through callbacks, which land in a
 * BlockingCollection. Next takes them in order, waiting up to ten seconds each. GetValidIp is
 * reached by pointing the process's default proxy at that server.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using MiraRa;
using PrisaRio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The clients of the site's /tool pages, against the stand-in server.
    /// </summary>
    public class SiteToolPagesTests
    {
        /// <summary>
        /// CUploadClient posts its callbacks to the context of the thread that constructs it, so it
        /// is constructed where one is installed; every callback lands in Events.
        /// </summary>
        static CUploadClient NewUploadClient(string UrlServer, BlockingCollection<object> Events)
        {
            // The base SynchronizationContext posts its work to the thread pool, so callbacks
            // arrive there and not on the test thread. The test thread then only waits on Events.
            SynchronizationContext Old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                CUploadClient Client = new CUploadClient(UrlServer);
                Client.OnUploadCompleted = e => Events.Add(e);
                Client.OnErrorRaised = e => Events.Add(e);
                return Client;
            }
            finally
            {
                // Restoring the old context in finally leaves the test thread as it was, even if
                // the constructor throws.
                SynchronizationContext.SetSynchronizationContext(Old);
            }
        }

        static T Next<T>(BlockingCollection<object> Events)
        {
            object e;
            Assert.True(Events.TryTake(out e, 10000), "no callback within 10 seconds");
            // Fails unless the next callback is of type T; callbacks are taken in the order they
            // arrived.
            return Assert.IsType<T>(e);
        }

        [Fact]
        public void CUploadClient_UploadFile_stores_the_bytes_and_CopyUploaded_copies_them_as_the_server_answers()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                var Events = new BlockingCollection<object>();
                CUploadClient Client = NewUploadClient(Server.UrlHttp, Events);
                // 255 is included so that a high byte must survive the upload unchanged.
                byte[] Data = new byte[] { 0, 1, 2, 255 };

                // The Hangul, the space and the ampersand in the file name must come back
                // unchanged in the callback.
                Client.UploadFile(UploadTypes.Memo_FileName, 5, "한글 a&b.txt", Data, "tag");
                var Uploaded = Next<CUploadClientEventArgs>(Events);
                Assert.True(Uploaded.IsSuccess);
                Assert.Equal("5", Uploaded.Key);
                Assert.Equal("한글 a&b.txt", Uploaded.FileName);
                // The stored path is /App_Data/<type>/<type>.<key>.file, and the bytes are read
                // back from that path inside the server's folder.
                Assert.Equal("/App_Data/Memo_FileName/Memo_FileName.5.file", Uploaded.FileUrlWithNoDomain);
                Assert.Equal("tag", Uploaded.Tag);
                Assert.Equal(Data, File.ReadAllBytes(Server.Folder + Uploaded.FileUrlWithNoDomain));

                Client.CopyUploaded(UploadTypes.Memo_FileName, UploadTypes.Board_AttachFileName1, 5, 6);
                Assert.True(Next<CUploadClientEventArgs>(Events).IsSuccess);
                Assert.Equal(Data, File.ReadAllBytes(Path.Combine(Server.Folder, "App_Data", "Board_AttachFileName1", "Board_AttachFileName1.6.file")));

                // The same copy again is refused, because the target file already exists. It
                // arrives as a callback with IsSuccess false, not as an error.
                Client.CopyUploaded(UploadTypes.Memo_FileName, UploadTypes.Board_AttachFileName1, 5, 6);
                var Refused = Next<CUploadClientEventArgs>(Events);
                Assert.False(Refused.IsSuccess);
                Assert.EndsWith("Board_AttachFileName1.6.file 파일이 존재합니다.", Refused.ErrMsg);
            }
        }

        [Fact]
        public void CUploadClient_a_failed_write_reaches_OnErrorRaised()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                var Events = new BlockingCollection<object>();
                CUploadClient Client = NewUploadClient(Server.UrlHttp, Events);

                // Null data makes the write fail, and that reaches OnErrorRaised with the
                // exception.
                Client.UploadFile(UploadTypes.Memo_FileName, 5, "a.txt", null);

                Assert.NotNull(Next<CErrorRaisedEventArgs>(Events).ex);
            }
        }

        [Fact]
        public void CUploadClient_an_error_status_a_page_that_is_not_xml_and_a_server_not_reached_reach_OnErrorRaised()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                var Events = new BlockingCollection<object>();
                // Under /site the tool pages are plain files of the served folder.
                CUploadClient Client = NewUploadClient(Server.UrlHttp + "/site", Events);

                // No UploadFile page exists under /site, so the server answers with an error
                // status, which arrives as a WebException.
                Client.UploadFile(UploadTypes.Memo_FileName, 5, "a.txt", new byte[] { 1 });
                Assert.IsType<WebException>(Next<CErrorRaisedEventArgs>(Events).ex);

                Directory.CreateDirectory(Path.Combine(Server.Folder, "site", "tool"));
                // A page that answers HTML which is not well-formed XML makes the reply fail to
                // parse, giving an XmlException.
                File.WriteAllText(Path.Combine(Server.Folder, "site", "tool", "CopyUploaded.aspx"), "<html><body>서버 오류<br></body></html>");
                Client.CopyUploaded(UploadTypes.Memo_FileName, 5, 6);
                Assert.IsType<XmlException>(Next<CErrorRaisedEventArgs>(Events).ex);

                // A port with no listener means the server cannot be reached at all.
                NewUploadClient("http://127.0.0.1:" + StandInServerRunner.FreePort(), Events).UploadFile(UploadTypes.Memo_FileName, 5, "a.txt", new byte[] { 1 });
                Assert.IsType<WebException>(Next<CErrorRaisedEventArgs>(Events).ex);
            }
        }

        /// <summary>
        /// Runs GetValidIp with the process's proxy setting pointing the site's name at Url.
        /// </summary>
        static bool GetValidIpThrough(string Url)
        {
            IWebProxy Old = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy(Url, true);
            try
            {
                return CPrisaRio.GetValidIp();
            }
            finally
            {
                WebRequest.DefaultWebProxy = Old;
            }
        }

        [Fact]
        public void GetValidIp_is_false_when_its_page_cannot_be_reached()
        {
            // An unreachable page gives false rather than an exception.
            Assert.False(GetValidIpThrough("http://127.0.0.1:" + StandInServerRunner.FreePort()));
        }

        [Fact]
        public void GetValidIp_asks_the_server_and_is_false_for_this_machines_address()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                Assert.False(GetValidIpThrough(Server.UrlHttp));

                // The server logs one line per request; this one shows that the request reached
                // UserHostAddress.aspx from 127.0.0.1.
                Assert.Contains("GET /tool/UserHostAddress.aspx 127.0.0.1", Server.Lines);
            }
        }
    }
}
