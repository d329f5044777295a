/*
 * Exercises the synchronous and asynchronous TCP clients over real loopback sockets.
 * RecordOneConnection and ServeOnce each listen on a port the operating system picks, accept a
 * single connection on a background task and then stop listening. One returns everything the
 * client sent until it closed, and the other writes fixed bytes to the client. The tests read that
 * port back to point a client at it, while others talk to a StandInServerRunner for request, reply
 * and file transfer. The Wait helpers bound each blocking wait at 10 seconds, so a lost reply
 * fails an assertion instead of hanging the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using JalbeZa;
using TcpUtil;
using Xunit;

namespace Tests
{
    public class TcpClientTests
    {
        /// <summary>
        /// Accepts one connection and gives everything the client sent until it closed.
        /// </summary>
        static Task<byte[]> RecordOneConnection(out int Port)
        {
            // Port 0 lets the operating system choose a free port, and the out parameter reports
            // it once Start has bound the listener.
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            return Task.Run(() =>
            {
                using (TcpClient Client = Listener.AcceptTcpClient())
                {
                    // Stopping right after the accept means only one client is ever served and the
                    // port is freed, but the accepted connection stays open.
                    Listener.Stop();
                    // The task finishes only when the client closes its side, so its result holds
                    // the whole byte stream in the order it was sent.
                    return CFile.GetByteFromStream(Client.GetStream());
                }
            });
        }

        /// <summary>
        /// Accepts one connection and sends it Data.
        /// </summary>
        static int ServeOnce(byte[] Data)
        {
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            // The listener is already started, so a client may connect before this task runs and
            // the connection waits in the backlog until AcceptTcpClient takes it.
            Task.Run(() =>
            {
                using (TcpClient Client = Listener.AcceptTcpClient())
                {
                    Listener.Stop();
                    // Disposing the client after the write closes the connection, which tells the
                    // reader that no more bytes follow.
                    Client.GetStream().Write(Data, 0, Data.Length);
                }
            });
            return ((IPEndPoint)Listener.LocalEndpoint).Port;
        }

        static T Wait<T>(Task<T> Task)
        {
            // If the task is not done in time, this fails the test with a message instead of
            // blocking forever on Result.
            Assert.True(Task.Wait(10000), "no answer within 10 seconds");
            return Task.Result;
        }

        static T Wait<T>(TaskCompletionSource<T> Source)
        {
            return Wait(Source.Task);
        }

        [Fact]
        public void CTcpClientSync_Connect_tries_ConnectionTryCount_times_then_fails_with_the_host_and_port()
        {
            // The port is free, so nothing is listening and every connection attempt is refused.
            int Port = StandInServerRunner.FreePort();
            using (CTcpClientSync Client = new CTcpClientSync("127.0.0.1", Port, 5))
            {
                Stopwatch Watch = Stopwatch.StartNew();
                // Connect(3) asks for three attempts, and the exception is expected only once all
                // of them have failed.
                Exception ex = Assert.Throws<Exception>(() => Client.Connect(3));

                // The message must end with the host and port that were tried, separated by a
                // colon.
                Assert.EndsWith(" 127.0.0.1:" + Port, ex.Message);
                // A lower bound of 2 seconds asserts that the attempts are spaced out rather than
                // made back to back, and the upper bound keeps the retries from running on.
                Assert.InRange(Watch.Elapsed.TotalSeconds, 2, 10);
            }
        }

        [Fact]
        public void CTcpClientSync_gets_the_reply_to_its_message_and_a_file_equal_to_the_servers()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            using (CTcpClientSync Client = new CTcpClientSync("127.0.0.1", Server.PortTcp, 5))
            {
                // 100000 bytes from i * 7 truncated to a byte give a repeating pattern large
                // enough to need many reads.
                byte[] Data = Enumerable.Range(0, 100000).Select(i => (byte)(i * 7)).ToArray();
                Directory.CreateDirectory(Path.Combine(Server.Folder, "upd"));
                // The Korean file name checks that non-ASCII names survive the request and the
                // server's file lookup.
                File.WriteAllBytes(Path.Combine(Server.Folder, "upd", "파일.bin"), Data);
                Client.Connect(1);

                CTcpXml Request = new CTcpXml(MessageType.RequestTest) { Value = "값" };
                // SendMessage returns one entry per connection, and index 0 is the stream of the
                // only server, from which the reply is parsed.
                CTcpXml Reply = CTcpCommon.ReceiveAsTcpXmlSingle(Client.SendMessage(Request)[0]);
                Assert.Equal((Enum)MessageType.ResponseTest, Reply.Type);
                // OriginalSeq on the reply must carry the Seq of the request, which is how a reply
                // is matched to what was asked.
                Assert.Equal(Request.Seq, Reply.OriginalSeq);
                Assert.Equal("값", Reply.Value);

                // The return value is ignored, because after this request the raw file bytes
                // follow on the stream and are read by WriteFileFromStream.
                Client.SendMessage(new CTcpXml(MessageType.RequestFileForUpdate2) { Folder = "upd", FileName = "파일.bin" });
                string Received = Path.Combine(ProgramRunner.NewFolder(), "received.bin");
                // The first argument selects the connection, and the length tells how many bytes
                // to copy into the file.
                Client.WriteFileFromStream(0, Received, Data.Length);
                Assert.Equal(Data, File.ReadAllBytes(Received));
            }
        }

        [Fact]
        public void CTcpClientSync_WriteFileFromStream_writes_what_the_server_at_the_index_sent()
        {
            // Two listeners serve different bytes, so reading the wrong connection would show up
            // as the wrong content.
            int[] aPort = new[] { ServeOnce(new byte[] { 1, 2, 3 }), ServeOnce(new byte[] { 7, 8, 9 }) };
            using (CTcpClientSync Client = new CTcpClientSync(new[] { "127.0.0.1", "127.0.0.1" }, aPort, 5))
            {
                string Received = Path.Combine(ProgramRunner.NewFolder(), "received.bin");
                Client.Connect();

                // The same path is overwritten, so each assertion sees only the bytes from the
                // connection that was just read.
                Client.WriteFileFromStream(0, Received, 3);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Received));
                Client.WriteFileFromStream(1, Received, 3);
                Assert.Equal(new byte[] { 7, 8, 9 }, File.ReadAllBytes(Received));
            }
        }

        [Fact]
        public void CTcpClientSync_SendFile2_and_SendStream2_deliver_the_message_then_the_bytes()
        {
            int Port;
            Task<byte[]> Recorded = RecordOneConnection(out Port);
            string FullPath = Path.Combine(ProgramRunner.NewFolder(), "a.bin");
            File.WriteAllBytes(FullPath, new byte[] { 1, 2, 3 });

            using (CTcpClientSync Client = new CTcpClientSync("127.0.0.1", Port, 5))
            {
                Client.Connect();
                // Each call is expected to put the XML message on the wire followed directly by
                // the file bytes.
                Client.SendFile2(new CTcpXml(MessageType.RequestFileForUpdate2) { Folder = "f", FileName = "a.bin", FileSize = 3 }, new FileInfo(FullPath));
                // FileSize is 2 while the stream holds 3 bytes, so this checks that only FileSize
                // bytes are sent.
                Client.SendStream2(new CTcpXml(MessageType.RequestFileForUpdate2) { Folder = "f", FileName = "b.bin", FileSize = 2 }, new MemoryStream(new byte[] { 9, 8, 7 }));
            }

            // Disposing the client above closed the connection, which lets the recording task
            // complete.
            MemoryStream Strm = new MemoryStream(Wait(Recorded));
            Assert.Equal("a.bin", CTcpCommon.ReceiveAsTcpXmlSingle(Strm).FileName);
            // The same MemoryStream is parsed in order, so each read starts where the previous
            // message or payload ended.
            Assert.Equal(new byte[] { 1, 2, 3 }, new BinaryReader(Strm).ReadBytes(3));
            Assert.Equal("b.bin", CTcpCommon.ReceiveAsTcpXmlSingle(Strm).FileName);
            // ReadBytes(3) returns only two bytes because the recording ends there, which proves
            // the third byte was never sent.
            Assert.Equal(new byte[] { 9, 8 }, new BinaryReader(Strm).ReadBytes(3));
        }

        [Fact]
        public void CTcpClientAsync_sends_a_message_given_before_connecting_once_connected_and_matches_the_reply_to_its_handler()
        {
            using (StandInServerRunner Server = new StandInServerRunner())
            using (CTcpClientAsync Client = new CTcpClientAsync("127.0.0.1", Server.PortTcp, 10))
            {
                var Received = new TaskCompletionSource<CTcpXml>();
                Client.OnReceive += (sender, e) => Received.TrySetResult(e.TcpXml);

                // Connect is never called, so this message must itself open the connection and
                // then be delivered.
                Client.SendMessage(new CTcpXml(MessageType.RequestTest) { Value = "before" });
                Assert.Equal("before", Wait(Received).Value);
                // Connected is checked only after a reply has come back, so the connection is
                // already established.
                Assert.True(Client.Connected);

                Client.SendPing();
                CTcpXml Request = new CTcpXml(MessageType.RequestTest) { Value = "값" };
                var Replied = new TaskCompletionSource<CTcpReceiveEventArgs>();
                // The ping before this request must not disturb matching, and the handler receives
                // the reply whose OriginalSeq equals this request's Seq.
                Client.SendMessage(Request, (sender, e) => Replied.TrySetResult(e), 10);

                CTcpReceiveEventArgs Reply = Wait(Replied);
                // A real reply arrives with TimeoutRaised false, unlike the unanswered case tested
                // further down.
                Assert.False(Reply.TimeoutRaised);
                Assert.Equal((Enum)MessageType.ResponseTest, Reply.TcpXml.Type);
                Assert.Equal(Request.Seq, Reply.TcpXml.OriginalSeq);
                Assert.Equal("값", Reply.TcpXml.Value);
            }
        }

        [Fact]
        public void CTcpClientAsync_raises_OnReceive_for_each_of_two_messages_that_arrive_together()
        {
            // The two messages are written in a single send, so the client must split them from
            // one buffer.
            string Both = new CTcpXml(MessageType.RequestTest) { Value = "1" }.ClassToXmlString(true) + new CTcpXml(MessageType.RequestTest) { Value = "2" }.ClassToXmlString(true);
            var Values = new List<string>();
            var Received = new TaskCompletionSource<bool>();
            using (CTcpClientAsync Client = new CTcpClientAsync("127.0.0.1", ServeOnce(CFile.GetByteFromString(Both)), 10))
            {
                Client.OnReceive += (sender, e) =>
                {
                    // The lock guards the list, because the handler may run on a thread other than
                    // the test's.
                    lock (Values)
                    {
                        Values.Add(e.TcpXml.Value);
                        // The wait is released only when both messages have been handled.
                        if (Values.Count == 2)
                            Received.TrySetResult(true);
                    }
                };
                Client.Connect();
                Wait(Received);
            }
            // The order is asserted as well, so the messages must be raised in the order they
            // arrived.
            Assert.Equal(new[] { "1", "2" }, Values);
        }

        [Fact]
        public void CTcpClientAsync_raises_TimeoutRaised_for_an_unanswered_message_and_SendPing_sends_one_byte()
        {
            int Port;
            Task<byte[]> Recorded = RecordOneConnection(out Port);
            CTcpXml Request = new CTcpXml(MessageType.RequestTest) { Value = "x" };
            var Replied = new TaskCompletionSource<CTcpReceiveEventArgs>();

            using (CTcpClientAsync Client = new CTcpClientAsync("127.0.0.1", Port, 10))
            {
                var Connected = new TaskCompletionSource<bool>();
                Client.OnConnect += (sender, e) => Connected.TrySetResult(true);
                Client.Connect();
                // The recording listener never answers, so any reply handler can only end by
                // timing out.
                Wait(Connected);

                // A timeout of 1 leaves the handler to be called with TimeoutRaised, well inside
                // the 10-second Wait.
                Client.SendMessage(Request, (sender, e) => Replied.TrySetResult(e), 1);
                CTcpReceiveEventArgs Timeout = Wait(Replied);
                Assert.True(Timeout.TimeoutRaised);
                // A timed-out call carries no message.
                Assert.Null(Timeout.TcpXml);

                Client.SendPing();
                // The pause gives the ping time to reach the socket before disposing the client
                // closes it.
                Thread.Sleep(500);
            }

            byte[] Message = CFile.GetByteFromString(Request.ClassToXmlString(true));
            // The recording must be exactly the request's XML bytes followed by one 0x04 byte,
            // which shows the ping is that single byte and nothing else was sent.
            Assert.Equal(Message.Concat(new byte[] { 0x04 }).ToArray(), Wait(Recorded));
        }

        [Fact]
        public void CTcpClientAsync_closes_when_the_server_closes_its_side_and_connects_again_for_the_next_message()
        {
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            using (CTcpClientAsync Client = new CTcpClientAsync("127.0.0.1", ((IPEndPoint)Listener.LocalEndpoint).Port, 10))
            {
                var Connected = new TaskCompletionSource<bool>();
                Client.OnConnect += (sender, e) => Connected.TrySetResult(true);
                Client.Connect();
                // The server accepts the connection and closes it at once, so the client sees the
                // remote side end.
                Listener.AcceptTcpClient().Close();
                Wait(Connected);

                // SpinUntil polls for up to 10 seconds, because the client notices the close
                // asynchronously.
                Assert.True(SpinWait.SpinUntil(() => !Client.Connected, 10000), "still connected");
                Assert.False(Client.Connection.IsConnected);

                // The client is disconnected now, so this send must open a new connection on the
                // same port.
                Client.SendMessage(new CTcpXml(MessageType.RequestTest) { Value = "again" });
                using (TcpClient Second = Listener.AcceptTcpClient())
                {
                    Listener.Stop();
                    // The second accepted connection is the reconnect, and the message read from
                    // it proves the pending send went through after reconnecting.
                    Assert.Equal("again", CTcpCommon.ReceiveAsTcpXmlSingle(Second.GetStream()).Value);
                }
            }
        }
    }
}
