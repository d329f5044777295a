/*
 * Carries one received message to handlers, with its addresses, stream and sender details. Fields
 * that are not set stay null or false.
 */
using System;

namespace TcpUtil
{
    /// <summary>
    /// Async에서 사용
    /// </summary>
    public class CTcpReceiveEventArgs : EventArgs
    {
        public CTcpXml TcpXml = null;
        public string RemoteAddress;
        public string LocalAddress;
        public bool IsSync;
        public bool TimeoutRaised = false;
        public System.IO.Stream Strm = null;
        public CTcpUser TcpUser = null;
        public CTcpClientAsyncForServer ClientForServer = null;
        public CTcpXml TcpXmlResponseIs = null;
    }
}
