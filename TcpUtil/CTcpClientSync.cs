/*
 * Opens one TcpClient for each host and port pair and sends the same serialized CTcpXml to all of
 * them. The constructor builds the clients and their address lists by index, so the host and port
 * arrays must be the same length. Connect must run before any send. Every send method goes through
 * SendMessageAndGetStreamTo, which writes the message to each connection's stream; some then copy
 * a file or stream after it and either shut down sending or hand the streams back. Dispose closes
 * every client and nulls its slot.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Threading;
using JalbeZa;

namespace TcpUtil
{
    public class CTcpClientSync : IDisposable
    {
        /// <summary>
        /// Hosts and ports line up with _aTcpClient, so entry i of each describes the same
        /// connection.
        /// </summary>
        string[] _aServerHost = null;
        int[] _aPort = null;
        List<TcpClient> _aTcpClient = null;
        List<string> _aRemoteAddress = null;
        List<string> _aLocalAddress = null;
        List<string> _aRemoteToLocalAddress = null;
        public List<string> aRemoteAddress
        {
            get { return _aRemoteAddress; }
        }
        public List<string> aLocalAddress
        {
            get { return _aLocalAddress; }
        }
        public List<string> aRemoteToLocalAddress
        {
            get { return _aRemoteToLocalAddress; }
        }
        public event EventHandler<CDownloadProgressChangedEventArgs> DownloadProgress;

        public CTcpClientSync(string[] aServerHost, int[] aPort, int ReceiveTimeoutInSeconds)
        {
            this._aServerHost = aServerHost;
            this._aPort = aPort;

            _aTcpClient = new List<TcpClient>();
            this._aRemoteAddress = new List<string>();
            this._aLocalAddress = new List<string>();
            this._aRemoteToLocalAddress = new List<string>();

            for (int i = 0; i < _aServerHost.Length; i++)
            {
                TcpClient tcpClient = new TcpClient();

                string RemoteAddress;
                string LocalAddress;
                // These addresses are taken before the socket is connected.
                // SendMessageAndGetStreamTo reads them again from the connected socket for its log
                // entry.
                string RemoteToLocal = CTcpCommon.GetRemoteLocalAddress(tcpClient.Client, out RemoteAddress, out LocalAddress);
                _aRemoteAddress.Add(RemoteAddress);
                _aLocalAddress.Add(LocalAddress);
                _aRemoteToLocalAddress.Add(RemoteToLocal);
                // ReceiveTimeout is in milliseconds, so 30 seconds becomes 30000. Zero leaves
                // reads with no timeout.
                tcpClient.ReceiveTimeout = ReceiveTimeoutInSeconds * 1000;
                _aTcpClient.Add(tcpClient);
            }
        }

        /// <summary>
        /// With a single server, index 0 is the only connection, which is the one the parameterless
        /// GetAvailable and GetConnected check.
        /// </summary>
        public CTcpClientSync(string ServerHost, int Port, int ReceiveTimeoutInSeconds)
            : this(new string[] { ServerHost }, new int[] { Port }, ReceiveTimeoutInSeconds)
        {
        }

        public void Connect()
        {
            Connect(1);
        }
        public void Connect(int ConnectionTryCount)
        {
            // A zero or negative count still makes one attempt.
            if (ConnectionTryCount <= 0)
                ConnectionTryCount = 1;
            for (int i = 0; i < _aServerHost.Length; i++)
            {
                // Holds the latest failure for this server. A success clears it, so only a server
                // that never connected throws.
                Exception ExLast = null;
                for (int iTry = 0; iTry < ConnectionTryCount; iTry++)
                {
                    try
                    {
                        _aTcpClient[i].Connect(_aServerHost[i], _aPort[i]);
                    }
                    catch (Exception exConnect)
                    {
                        ExLast = exConnect;
                    }
                    // A connected client ends the retries at once, even if an earlier attempt
                    // failed.
                    if (_aTcpClient[i].Connected)
                    {
                        ExLast = null;
                        break;
                    }
                    // Sleeps one second between attempts but not after the last, so 3 tries add at
                    // most 2 seconds of waiting.
                    if (iTry + 1 < ConnectionTryCount)
                    {
                        Thread.Sleep(1000);
                    }
                }
                // The first server that fails every attempt throws, with host and port appended to
                // the message, and servers after it in the array are not tried.
                if (ExLast != null)
                    throw new Exception(ExLast.Message + " " + _aServerHost[i] + ":" + _aPort[i], ExLast);
            }
        }

        /// <summary>
        /// 이전 버젼의 메세지 전송입니다
        /// </summary>
        [Obsolete("모든 클라이언트가 2012.5 이상으로 업데이트되면 지울 것")]
        public void SendFile(CTcpXml TcpXml, FileInfo fi)
        {
            // Sends the header, copies the file to every stream, then shuts down the send side so
            // each peer sees the end of the data.
            IEnumerable<Stream> astream = SendMessageAndGetStreamTo(TcpXml, false);
            CFile fl = new CFile();
            fl.DownloadProgress += DownloadProgress;
            fl.WriteStreamFromFile(astream, fi);
            _aTcpClient.ForEach(tclient => tclient.Client.Shutdown(SocketShutdown.Send));
        }
        public List<Stream> SendFile2(CTcpXml TcpXml, FileInfo fi)
        {
            // Unlike SendFile, the send side stays open and the streams are returned, so the
            // caller can keep using the same connections.
            List<Stream> astream = SendMessageAndGetStreamTo(TcpXml, true);
            CFile fl = new CFile();
            fl.DownloadProgress += DownloadProgress;
            fl.WriteStreamFromFile(astream, fi);
            return astream;
        }

        /// <summary>
        /// 이전 버전의 메세지 전송입니다
        /// </summary>
        [Obsolete("모든 클라이언트가 2012.5 이상으로 업데이트되면 지울 것")]
        public void SendStream(CTcpXml TcpXml, Stream StrmFrom)
        {
            List<Stream> astream = SendMessageAndGetStreamTo(TcpXml, false);
            CFile fl = new CFile();
            fl.DownloadProgress += DownloadProgress;
            // TcpXml.FileSize is passed as the number of bytes to copy from StrmFrom.
            fl.WriteStreamFromStream(StrmFrom, astream, TcpXml.FileSize);
            _aTcpClient.ForEach(tclient => tclient.Client.Shutdown(SocketShutdown.Send));
        }
        public List<Stream> SendStream2(CTcpXml TcpXml, Stream StrmFrom)
        {
            // Same as SendStream, except the sockets stay open and the streams are returned to the
            // caller.
            List<Stream> astream = SendMessageAndGetStreamTo(TcpXml, true);
            CFile fl = new CFile();
            fl.DownloadProgress += DownloadProgress;
            fl.WriteStreamFromStream(StrmFrom, astream, TcpXml.FileSize);
            return astream;
        }

        /// <summary>
        /// Collects every client's stream first, then writes the same bytes to each in list order.
        /// If a write throws, the streams after it get nothing.
        /// </summary>
        private List<Stream> SendMessageAndGetStreamTo(CTcpXml TcpXml, bool TailEndOfMessage)
        {
            List<Stream> aStrmTo = new List<Stream>();

            List<string> aRemoteToLocal = new List<string>();
            foreach (TcpClient tclient in _aTcpClient)
            {
                aStrmTo.Add(tclient.GetStream());
                string RemoteAddress;
                string LocalAddress;
                string RemoteToLocal = CTcpCommon.GetRemoteLocalAddress(tclient.Client, out RemoteAddress, out LocalAddress);
                aRemoteToLocal.Add(RemoteToLocal);
            }

            // Joined with commas in client order for the log, so two connections give "a,b".
            string RemoteToLocalMany = string.Join(",", aRemoteToLocal.ToArray());

            // The message is serialized even when tracing is off, because the same string is what
            // gets sent.
            string msg = TcpXml.ClassToXmlString(true);
            if (CTcpCommon.IsTrace)
            {
                CTcpCommon.Log.WriteLog(LogTypes.TcpXmlSend, TcpXml.FromKey,
                    "CTcpClientSync", "SendMessageAndGetStreamTo",
                    RemoteToLocalMany, msg, LogFileNameType.yyyyMMddHH);
            }
            byte[] data = CFile.GetByteFromString(msg);
            foreach (Stream strmTo in aStrmTo)
            {
                CFile.WriteStreamFromByte(data, strmTo);
            }
            return aStrmTo;
        }

        /// <summary>
        /// Returns the streams so the caller can read replies on the same connections.
        /// </summary>
        public List<System.IO.Stream> SendMessage(CTcpXml TcpXml)
        {
            bool TailEndOfMessage = !MessageTypeAttribute.GetAttribute(TcpXml.Type).IsForOldAutoUpdate;
            return SendMessageAndGetStreamTo(TcpXml, TailEndOfMessage);
        }

        /// <summary>
        /// 이전 버전 전송 방식의 메세지 수신입니다.
        /// </summary>
        [Obsolete("모든 클라이언트가 2012.5 이상으로 업데이트되면 지울 것")]
        public KeyValuePair<CTcpXml, string> ReceiveAsTcpXml()
        {
            // Reads from the first client only, even when several servers are connected.
            return CTcpCommon.ReceiveAsTcpXml(_aTcpClient[0]);
        }

        /// <summary>
        /// Writes the stream of the client at Index to FullPath.
        /// </summary>
        public void WriteFileFromStream(int Index, string FullPath, long FileSize)
        {
            CFile fl = new CFile();
            fl.DownloadProgress += DownloadProgress;
            // Index follows the order of the hosts given to the constructor.
            fl.WriteFileFromStream(_aTcpClient[Index].GetStream(), FullPath, FileSize);
        }

        public bool GetAvailable()
        {
            return GetAvailable(0);
        }
        public bool GetAvailable(int Index)
        {
            // True only when bytes are already buffered. It does not wait.
            return _aTcpClient[Index].Available > 0;
        }
        public bool GetConnected()
        {
            return GetConnected(0);
        }
        public bool GetConnected(int Index)
        {
            // Checks for null because Dispose clears each slot after closing it.
            return _aTcpClient[Index] != null && _aTcpClient[Index].Connected;
        }

        [Obsolete("모든 클라이언트가 2012.5 이상으로 업데이트되면 지울 것")]
        public void WaitUntilAvailableObsolete(int Index, int SecondsWaitUntilAvailable)
        {
            // Polls every 100 ms and counts only sleep time, so 5 seconds allows up to 50 sleeps.
            // It returns silently on timeout, so the caller must call GetAvailable again.
            int Limited_MilliSeconds = SecondsWaitUntilAvailable * 1000;
            int WaitedMilliSeconds = 0;
            while (!GetAvailable(Index)
                && WaitedMilliSeconds < Limited_MilliSeconds)
            {
                WaitedMilliSeconds += 100;
                System.Threading.Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            // An exception from one client is swallowed, so the remaining clients still get
            // closed.
            for (int i = 0; i < _aTcpClient.Count; i++)
            {
                try
                {
                    _aTcpClient[i].Close();
                    _aTcpClient[i] = null;
                }
                catch (Exception) { }
            }
        }
    }
}
