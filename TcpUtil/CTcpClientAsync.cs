/*
 * Keeps one TCP client connection to a host and port and exchanges UTF-8 XML messages over it.
 * Connect starts an asynchronous connect; on success the callback records the addresses, starts a
 * receive loop that reuses one SocketAsyncEventArgs, and sends a message held back while
 * disconnected. Incoming bytes gather until a complete message is detected, then are split into
 * XML pieces, each parsed and passed to OnReceive and to a response handler found by its
 * OriginalSeq. SendMessage connects on demand, registers an optional response handler by Seq in a
 * locked table, and can start a timer that reports a timeout unless a response removes the entry
 * first. Close swaps the socket out atomically, so Connected turns false and the next send
 * reconnects.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using JalbeZa;
using System.Collections.Generic;
using System.Timers;
using System.Linq;

namespace TcpUtil
{
    public class CTcpClientAsync : IDisposable
    {
        #region Properties

        private string _ServerHost;
        private int _Port;
        private Socket _Socket;
        private DnsEndPoint _EndPoint;
        private CTcpXml _TcpXmlToSend;
        /// <summary>
        /// Set on connect, on each read and on each send or ping.
        /// </summary>
        private DateTime _LastTimeTransfered;
        public DateTime LastTimeTransfered
        {
            get { return _LastTimeTransfered; }
        }

        int _SecondsConnectionTimeout;
        private string _RemoteAddress;
        public string RemoteAddress
        {
            get { return _RemoteAddress; }
        }
        private string _LocalAddress;
        public string LocalAddress
        {
            get { return _LocalAddress; }
        }
        private string _RemoteToLocalAddress;
        public string RemoteToLocalAddress
        {
            get { return _RemoteToLocalAddress; }
        }
        public CTcpAsyncConnection Connection
        {
            get { return _Connection; }
        }
        CTcpAsyncConnection _Connection;
        /// <summary>
        /// Maps the Seq of each sent message that wants a reply to its handler; guarded by locking
        /// the dictionary itself, as the receive thread and the timeout timers both remove entries.
        /// </summary>
        Dictionary<int, COnResponse> _dicSeqAndEvent;


        /// <summary>
        /// 연결 확인 이벤트.
        /// </summary>
        public event EventHandler<CTcpConnectEventArgs> OnConnect;

        /// <summary>
        /// 받기 이벤트.
        /// </summary>
        public event EventHandler<CTcpReceiveEventArgs> OnReceive;

        /// <summary>
        /// 문자열 상수.
        /// </summary>
        public struct Const
        {
            /// <summary>
            /// 서버에 연결 중입니다...
            /// </summary>
            public const string ConnectingToServer = "서버에 연결 중입니다...";

            /// <summary>
            /// 서버와 연결되었습니다.
            /// </summary>
            public const string ConnectedToServer = "서버와 연결되었습니다.";
        }
        #endregion

        /// <summary>
        /// No connection is made here; the first Connect or SendMessage opens it.
        /// </summary>
        public CTcpClientAsync(string ServerHost, int Port, int SecondsForConnectionTimeout)
        {
            // Each instance takes the next value of the shared counter, starting at 1, also when
            // two threads construct at once.
            _Seq = System.Threading.Interlocked.Increment(ref _SeqStatic);

            _ServerHost = ServerHost;
            _Port = Port;
            _dicSeqAndEvent = new Dictionary<int, COnResponse>();
            _SecondsConnectionTimeout = SecondsForConnectionTimeout;
            _Connection = new CTcpAsyncConnection(_SecondsConnectionTimeout);
        }

        public void Connect()
        {
            _Connection.IsConnecting = true;
            _Connection.IsConnected = false;

            // A socket of an earlier attempt, still connecting or connected, is closed first.
            Close();
            _EndPoint = new DnsEndPoint(_ServerHost, _Port);
            // InterNetwork limits the socket to the IPv4 addresses of the host.
            _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // .NET Framework hands a DnsEndPoint on to BeginConnect(host, port); Mono's
            // BeginConnect(DnsEndPoint) never connects.
            _CurrentAsyncResult = _Socket.BeginConnect(_ServerHost, _Port, ConnectCallback, _Socket);
            // The time is set when the attempt starts, not when it succeeds.
            _LastTimeTransfered = DateTime.Now;
        }

        /// <summary>
        /// 연결 호출 콜백.
        /// </summary>
        void ConnectCallback(IAsyncResult result)
        {
            // Each Connect() makes a new socket and passes it as the state, so a callback from an
            // earlier, replaced attempt returns here and does nothing. (_CurrentAsyncResult is not
            // compared: the callback may run before BeginConnect has returned it.)
            if (result.AsyncState != _Socket)
                return;
            // On failure the flags are reset, the attempt's socket is closed and the error is
            // logged; OnConnect is not raised, and since Connected is then false the next
            // SendMessage tries again.
            try
            {
                _Socket.EndConnect(result);
            }
            catch (Exception ex)
            {
                _Connection.IsConnecting = false;
                _Connection.IsConnected = false;
                ((Socket)result.AsyncState).Close();

                CTcpCommon.Log.WriteLog(LogTypes.TcpError, ex);
                return;
            }

            // Also fills _RemoteAddress and _LocalAddress through the out parameters;
            // ProcessMessage copies them into every event.
            _RemoteToLocalAddress = CTcpCommon.GetRemoteLocalAddress(_Socket, out _RemoteAddress, out _LocalAddress);

            _LastTimeTransfered = DateTime.Now;
            _Connection.IsConnecting = false;
            _Connection.IsConnected = true;

            // The receive loop starts, and any held message is sent, before OnConnect handlers
            // run.
            SetReceive();
            if (OnConnect != null)
                OnConnect(this, new CTcpConnectEventArgs() { SocketError = SocketError.Success });
        }

        /// <summary>
        /// 받기 대기.
        /// </summary>
        private void SetReceive()
        {
            // One args object and buffer per connection; sckClient_OnReceive passes the same
            // object back to ReceiveAsync, so this is the only allocation of the loop.
            SocketAsyncEventArgs receiveArg = new SocketAsyncEventArgs();
            byte[] receiveBuffer = new Byte[CTcpCommon.Const.BufferLengthReceive];

            receiveArg.SetBuffer(receiveBuffer, 0, receiveBuffer.Length);
            receiveArg.UserToken = _Socket;
            receiveArg.RemoteEndPoint = _EndPoint;
            receiveArg.Completed -= sckClient_OnReceive;
            receiveArg.Completed += sckClient_OnReceive;

            // false means the read completed at once and Completed is not raised for it.
            if (!_Socket.ReceiveAsync(receiveArg))
                System.Threading.ThreadPool.QueueUserWorkItem(State => sckClient_OnReceive(_Socket, receiveArg));
            _LastTimeTransfered = DateTime.Now;

            // Only one message is held while disconnected; it is sent here, after the first read
            // is posted.
            if (_TcpXmlToSend != null)
            {
                SendMessage(_TcpXmlToSend);
                _TcpXmlToSend = null;
            }
        }


        /// <summary>
        /// Holds bytes of a message not yet complete across reads; emptied after each complete
        /// message.
        /// </summary>
        byte[] _aBytReceived = new Byte[0];
        readonly object _ReceiveLock = new object();

        /// <summary>
        /// Runs on an I/O or pool thread for every completed read; it posts the next read before
        /// parsing, so handlers of later data may run on another thread at the same time.
        /// </summary>
        void sckClient_OnReceive(object sender, SocketAsyncEventArgs e)
        {
            if (e.SocketError != SocketError.Success)
            {
                CTcpCommon.Log.WriteLog(LogTypes.TcpError, "OnReceive SocketError " + e.SocketError.ToString());
                Close();
                return;
            }

            // With no error, zero bytes means the peer closed its side; the socket is closed, so
            // the next SendMessage reconnects.
            if (e.BytesTransferred == 0)
            {
                Close();
                return;
            }
            string RemoteAddress, LocalAddress;
            // Computed on every read and used only in the trace log below.
            string RemoteLocalAddress = CTcpCommon.GetRemoteLocalAddress(_Socket, out RemoteAddress, out LocalAddress);

            // 우선 바이트배열로 받는다.
            string strReceived = "";
            lock (_ReceiveLock)
            {
                // Only the filled part of e.Buffer is copied out, before ReceiveAsync(e) below
                // reuses that buffer for the next read. A read that completes at once is handled on
                // another thread, which waits for this lock.
                _aBytReceived = CFile.Combine(_aBytReceived, e.Buffer.Take(e.BytesTransferred).ToArray());
                if (!_Socket.ReceiveAsync(e))
                    System.Threading.ThreadPool.QueueUserWorkItem(State => sckClient_OnReceive(sender, e));
                _LastTimeTransfered = DateTime.Now;

                // An incomplete message returns here and keeps its bytes; the next read appends to
                // them.
                if (!CTcpCommon.IsEndOfMessage(_aBytReceived, _aBytReceived.Length))
                    return;


                // 바이트배열을 문자열 XML 로 변환한다.
                strReceived = Encoding.UTF8.GetString(_aBytReceived, 0, _aBytReceived.Length - 1);
                // The text decoded above leaves out the last byte of the gathered data; SendPing
                // sends only the EndOfMessage byte.
                _aBytReceived = new byte[0];
            }// lock (_ReceiveLock)


            // 나누어서 역직렬화.
            foreach (string strXml in CTcpCommon.SplitXmlAll(strReceived))
            {
                // Empty pieces from the split are skipped.
                if (string.IsNullOrEmpty(strXml))
                    continue;

                // A piece that fails to parse, or whose handler throws, is logged with its text
                // and the rest of the pieces are still processed.
                try
                {
                    CTcpXml TcpXml = CTcpXml.XmlToClass(strXml);

                    if (CTcpCommon.IsTrace)
                        CTcpCommon.Log.WriteLog(LogTypes.TcpXmlReceive, TcpXml.FromKey, "CTcpClientAsync", "sckClient_OnReceive", RemoteLocalAddress, strXml, LogFileNameType.yyyyMMddHH);

                    ProcessMessage(TcpXml);
                }
                catch (Exception ex)
                {
                    CTcpCommon.Log.WriteLog(strXml, ex);
                }
            }// foreach (string strXml in aXml)
        }// void sckClient_OnReceive(object sender, SocketAsyncEventArgs e)

        /// <summary>
        /// OnReceive is raised for every message; responses are then matched to a pending handler,
        /// other types go no further.
        /// </summary>
        void ProcessMessage(CTcpXml TcpXml)
        {
            CTcpReceiveEventArgs ea;
            if (OnReceive != null)
            {
                ea = new CTcpReceiveEventArgs() { TcpXml = TcpXml, RemoteAddress = _RemoteAddress, LocalAddress = _LocalAddress };
                OnReceive(this, ea);
            }

            switch ((MessageType)TcpXml.Type)
            {
                case MessageType.Response:
                case MessageType.ResponseExecSql:
                case MessageType.ResponseTest:
                    // The entry is taken and removed under the lock, so a response and its timeout
                    // timer cannot both call the handler; a response that arrives after its
                    // timeout finds no entry and reaches only OnReceive.
                    COnResponse myOnResponse = null;
                    lock (_dicSeqAndEvent)
                    {
                        if (_dicSeqAndEvent.ContainsKey(TcpXml.OriginalSeq))
                        {
                            myOnResponse = _dicSeqAndEvent[TcpXml.OriginalSeq];
                            _dicSeqAndEvent.Remove(TcpXml.OriginalSeq);
                        }
                    }
                    if (myOnResponse != null)
                    {
                        ea = new CTcpReceiveEventArgs() { TcpXml = TcpXml, RemoteAddress = _RemoteAddress, LocalAddress = _LocalAddress };
                        myOnResponse.OnResponse(this, ea);
                    }
                    break;
                case MessageType.RequestTest:
                    // Do Nothing
                    break;
            }// switch ((MessageType)TcpXml.MessageType)
        }




        #region SendMessage

        /// <summary>
        /// When not connected, only the message is kept and Connect is started, and the call
        /// returns without sending; the message goes out from SetReceive once connected.
        /// </summary>
        public void SendMessage(CTcpXml TcpXml, EventHandler<SocketAsyncEventArgs> OnSend,
            EventHandler<CTcpReceiveEventArgs> OnResponse, int ResponseTimeoutInSeconds)
        {
            if (!this.Connected)
            {
                _TcpXmlToSend = TcpXml;

                Connect();
                return;
            }


            // Set only when a handler is given; otherwise the flag keeps the value already in
            // TcpXml.
            if (OnResponse != null)
                TcpXml.ResponseRequired = true;

            string strXml = TcpXml.ClassToXmlString(true);
            if (CTcpCommon.IsTrace)
                CTcpCommon.Log.WriteLog(LogTypes.TcpXmlSend, TcpXml.FromKey, "CTcpClientAsync", "SendMessage", this._RemoteToLocalAddress, strXml, LogFileNameType.yyyyMMddHH);


            byte[] aBytSend = Encoding.UTF8.GetBytes(strXml);

            SocketAsyncEventArgs sendArgs = new SocketAsyncEventArgs();
            sendArgs.SetBuffer(aBytSend, 0, aBytSend.Length);
            sendArgs.UserToken = _Socket;
            sendArgs.RemoteEndPoint = _EndPoint;
            // Completed fires only for sends that finish asynchronously; the synchronous case is
            // handled after SendAsync.
            if (OnSend != null)
                sendArgs.Completed += OnSend;


            // The handler is registered before the send, so a fast reply can already find it.
            if (OnResponse != null)
            {
                COnResponse myOnResponse = new COnResponse(TcpXml.Seq, OnResponse);
                lock (_dicSeqAndEvent)
                {
                    // A Seq that is still pending makes Add throw, before anything is sent.
                    _dicSeqAndEvent.Add(TcpXml.Seq, myOnResponse);
                }
                if (ResponseTimeoutInSeconds > 0)
                {
                    var timer = new System.Timers.Timer();
                    // For example 5 seconds gives an Interval of 5000 milliseconds.
                    timer.Interval = ResponseTimeoutInSeconds * 1000;
                    timer.Elapsed += (sender, e) =>
                    {
                        System.Timers.Timer timerSender = (System.Timers.Timer)sender;
                        // System.Timers.Timer repeats by default, so it is stopped and disposed on
                        // its first tick.
                        timerSender.Stop();
                        timerSender.Dispose();
                        Int32 Seq = TcpXml.Seq;
                        COnResponse myOnResponse_ = null;
                        lock (_dicSeqAndEvent)
                        {
                            // The response already arrived and took the entry; the timer is not
                            // stopped when that happens, so it ends here.
                            if (!_dicSeqAndEvent.ContainsKey(Seq))
                                return;
                            myOnResponse_ = _dicSeqAndEvent[Seq];
                            _dicSeqAndEvent.Remove(Seq);
                        }
                        // A timeout is reported with TimeoutRaised set and no TcpXml.
                        myOnResponse_.OnResponse(this, new CTcpReceiveEventArgs() { TimeoutRaised = true, RemoteAddress = _RemoteAddress, LocalAddress = _LocalAddress });
                    };

                    timer.Start();
                }
            }

            // false means the send completed at once and Completed is not raised for it.
            if (!_Socket.SendAsync(sendArgs) && OnSend != null)
                OnSend(_Socket, sendArgs);
            // The time is updated when the send is started, not when it completes.
            _LastTimeTransfered = DateTime.Now;
        }
        #endregion SendMessage

        #region Overloads

        #region SendMessage Overloads

        public void SendMessage(CTcpXml TcpXml, EventHandler<CTcpReceiveEventArgs> OnResponse, int ResponseTimeoutInSeconds)
        {
            SendMessage(TcpXml, null, OnResponse, ResponseTimeoutInSeconds);
        }
        /// <summary>
        /// With no timeout the handler stays in the table until a matching response arrives.
        /// </summary>
        public void SendMessage(CTcpXml TcpXml, EventHandler<CTcpReceiveEventArgs> OnResponse)
        {
            SendMessage(TcpXml, null, OnResponse, 0);
        }

        public void SendMessage(CTcpXml TcpXml, EventHandler<SocketAsyncEventArgs> OnSend)
        {
            SendMessage(TcpXml, OnSend, null, 0);
        }
        public void SendMessage(CTcpXml TcpXml)
        {
            SendMessage(TcpXml, null, null, 0);
        }

        #endregion SendMessage Overloads



        #endregion Overloads

        public TimeSpan DisconnectedTime
        {
            get { return _Connection.DisconnectedTime; }
        }


        /// <summary>
        /// Shared by every instance; each constructor takes the next value.
        /// </summary>
        static Int32 _SeqStatic;
        Int32 _Seq;
        IAsyncResult _CurrentAsyncResult;

        /// <summary>
        /// Sends a single EndOfMessage byte with no completion handler, and only updates the
        /// transfer time; _Socket must be set, as after Connect, or SendAsync is called on null.
        /// </summary>
        public void SendPing()
        {
            Byte[] aBytSend = new Byte[] { CTcpCommon.Const.EndOfMessage };

            SocketAsyncEventArgs sendArgs = new SocketAsyncEventArgs();
            sendArgs.SetBuffer(aBytSend, 0, aBytSend.Length);
            sendArgs.UserToken = _Socket;
            sendArgs.RemoteEndPoint = _EndPoint;
            _Socket.SendAsync(sendArgs);
            _LastTimeTransfered = DateTime.Now;
        }

        public bool Connected
        {
            get
            {
                // Socket.Connected reflects the last operation, so a dropped peer shows only after
                // a send or receive fails.
                return _Socket != null && _Socket.Connected;
            }
        }


        void Close()
        {
            // Setting null makes Connected false, so the next SendMessage reconnects, and a
            // repeated Close does nothing, nor one running at the same time (Dispose while a
            // failed receive closes).
            Socket Sck = System.Threading.Interlocked.Exchange(ref _Socket, null);
            if (Sck == null)
                return;
            _Connection.IsConnected = false;

            // Shutdown is skipped for a socket that never connected; Close is called either way.
            if (Sck.Connected)
                Sck.Shutdown(SocketShutdown.Both);

            Sck.Close();
        }

        /// <summary>
        /// Closes the socket only; a later Connect or SendMessage opens a new one.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }
}
