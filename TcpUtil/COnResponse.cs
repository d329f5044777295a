/*
 * Pairs a sequence number with the handler meant for its response. Both fields are fixed once the
 * object is constructed.
 */
#region USING

using System;
using System.Windows.Forms;
using System.Management;

#endregion

namespace TcpUtil
{
    public class COnResponse
    {
        public readonly Int32 OriginalSeq;
        public readonly EventHandler<CTcpReceiveEventArgs> OnResponse;
        public COnResponse(Int32 OriginalSeq, EventHandler<CTcpReceiveEventArgs> OnResponse)
        {
            this.OriginalSeq = OriginalSeq;
            this.OnResponse = OnResponse;
        }
    }
}
