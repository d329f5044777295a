// Stand-in for the middle server's update messages over TCP, over the served folder.
using System;
using System.IO;
using System.Net.Sockets;
using AutoUpdateUtil;
using JalbeZa;
using TcpUtil;

namespace StandInServer
{
    /// <summary>
    /// The middle server's update messages, read one after another from a connection until the
    /// client closes it. A lone end-of-message byte (CTcpClientAsync.SendPing) reads as no message.
    /// </summary>
    public class CTcpStandIn
    {
        readonly string _Folder;

        public CTcpStandIn(string Folder)
        {
            _Folder = Folder;
        }

        public void Serve(TcpClient Client)
        {
            NetworkStream Strm = Client.GetStream();
            while (true)
            {
                CTcpXml Request = CTcpCommon.ReceiveAsTcpXmlSingle(Strm);
                if (Request == null)
                {
                    if (Client.Client.Poll(0, SelectMode.SelectRead) && Client.Available == 0)
                        return;
                    continue;
                }

                switch ((MessageType)Request.Type)
                {
                    case MessageType.RequestTocForUpdate3:
                        string ErrMsg;
                        string Toc = CUpdate.GetToc(Path.Combine(_Folder, Request.Folder, "TOC.xml"), out ErrMsg);
                        byte[] bToc = CFile.GetByteFromString(Toc);
                        CTcpXml Response = new CTcpXml(ErrMsg == "" ? MessageType.ResponseTocForUpdate3 : MessageType.ResponseTocForUpdateFailed3, Request.SiteSeq, Request.GroupSeq);
                        Response.OriginalSeq = Request.Seq;
                        if (ErrMsg != "")
                            Response.ErrMsg = ErrMsg;
                        Response.ByteSize = bToc.Length;
                        CFile.WriteStreamFromByte(CFile.Combine(CFile.GetByteFromString(Response.ClassToXmlString(true)), bToc), Strm);
                        break;

                    case MessageType.RequestFileForUpdate2:
                        new CFile().WriteStreamFromFile(new Stream[] { Strm }, new FileInfo(Path.Combine(_Folder, Request.Folder, Request.FileName)));
                        break;

                    case MessageType.RequestTest:
                        CFile.WriteStreamFromByte(CFile.GetByteFromString(CTcpCommon.GetResponseTest(Request).ClassToXmlString(true)), Strm);
                        break;
                }
            }
        }
    }
}
