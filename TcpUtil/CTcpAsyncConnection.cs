/*
 * Tracks one connection's connecting and connected flags with timestamps, so a connect attempt
 * expires after a timeout and the time since the last disconnect can be read.
 */
using System;

namespace TcpUtil
{
    /// <summary>
    /// 비동기 연결의 상태. 연결 시도는 제한 시간이 지나면 더는 연결 중으로 보지 않는다.
    /// </summary>
    public class CTcpAsyncConnection
    {
        readonly int _SecondsConnectionTimeout;
        bool _IsConnecting;
        bool _IsConnected;
        DateTime _ConnectingTime;
        /// <summary>
        /// Starts at construction time, so a connection that never connected reports the time since
        /// it was created.
        /// </summary>
        DateTime _DisconnectedTime = DateTime.Now;

        public CTcpAsyncConnection(int SecondsConnectionTimeout)
        {
            _SecondsConnectionTimeout = SecondsConnectionTimeout;
        }

        public bool IsConnecting
        {
            // With a 10-second timeout, a flag set 12 seconds ago reads false even though the
            // stored flag is still true.
            get { return _IsConnecting && (DateTime.Now - _ConnectingTime).TotalSeconds < _SecondsConnectionTimeout; }
            set
            {
                _IsConnecting = value;
                if (value)
                {
                    _ConnectingTime = DateTime.Now;
                }
            }
        }

        public bool IsConnected
        {
            get { return _IsConnected; }
            set
            {
                // Only a change from connected to not connected records the time, so repeated
                // false sets keep the first disconnect time.
                if (_IsConnected && !value)
                {
                    _DisconnectedTime = DateTime.Now;
                }
                _IsConnected = value;
            }
        }

        /// <summary>
        /// 연결이 끊긴 뒤로 지난 시간. 연결되어 있으면 0
        /// </summary>
        public TimeSpan DisconnectedTime
        {
            get { return _IsConnected ? TimeSpan.Zero : DateTime.Now - _DisconnectedTime; }
        }
    }
}
