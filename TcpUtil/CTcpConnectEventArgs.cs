/*
 * Carries the socket error code reported for a connection attempt.
 */
using System;

namespace TcpUtil
{
    public class CTcpConnectEventArgs : EventArgs
    {
        public System.Net.Sockets.SocketError SocketError;
    }
}
