/*
 * Provides shared static helpers for a TCP messaging layer that exchanges XML messages (CTcpXml)
 * ended by the EndOfMessage byte. Messages are read from a stream byte by byte up to that
 * terminator, parsed, and, for message types that declare a byte-size field, followed by a raw
 * payload read from the same stream. Response helpers build Response messages that carry the
 * request's Seq as OriginalSeq and write them back to the request's stream. Folder and port
 * settings come from TcpConfig.xml in the application folder, with the Const values as fallbacks,
 * and tracing to Log is on unless IsTrace is set to false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.IO;

using JalbeZa;

namespace TcpUtil
{
	public class CTcpCommon
	{
		#region private Static variable

		/// <summary>
		/// Assigned in the static constructor; it is the base for the config file path and is
		/// exposed through AppFolder.
		/// </summary>
		private static string _AppFolder;
		private static CXmlConfig _XmlConfig;

		public static CTcpLog Log = new CTcpLog();

		/// <summary>
		/// Stays null until the IsTrace setter is first called, and IsTrace reads null as true.
		/// </summary>
		private static bool? _IsTrace = null;

		#endregion

		#region static private method : 생성자 및 파일경로

		/// <summary>
		/// _AppFolder must be assigned first, because GetConfigFullPath reads it to build the path
		/// passed to CXmlConfig.
		/// </summary>
		static CTcpCommon()
		{
			_AppFolder = CAssembly.GetFolder();

            _XmlConfig = new CXmlConfig(GetConfigFullPath());

        }

		private static string GetConfigFullPath()
		{
			return _AppFolder + @"\TcpConfig.xml";
		}

		#endregion

		/// <summary>
		/// Finds a user by the values of SiteSeq, GroupSeq and Key, not by reference, so a
		/// separately built key object with the same three values still matches; it returns null
		/// when nothing matches.
		/// </summary>
		public static CTcpUser FirstOrDefault(ObservableCollection<CTcpUser> colUser, CTcpUser Key)
		{
			CTcpUser tcpUser = colUser.FirstOrDefault
			(
				k => k.SiteSeq == Key.SiteSeq 
				&& k.GroupSeq == Key.GroupSeq 
				&& k.Key == Key.Key
			);

			if (tcpUser == null || tcpUser == default(CTcpUser))
				return null;

			return tcpUser;
		}

		/// <summary>
		/// Matches a key on the same three user fields plus the message sequence; when nothing
		/// matches, the result is a default pair with a null user and 0.
		/// </summary>
		public static KeyValuePair<CTcpUser, int> FirstOrDefault(Dictionary<KeyValuePair<CTcpUser, int>, EventHandler<CTcpReceiveEventArgs>> dicUserAndEvent, CTcpUser Key, int MessageSeq)
		{
			return dicUserAndEvent.Keys.FirstOrDefault
			(
				kv => kv.Key.SiteSeq == Key.SiteSeq
				&& kv.Key.GroupSeq == Key.GroupSeq
				&& kv.Key.Key == Key.Key
				&& kv.Value == MessageSeq
			);
		}

        /// <summary>
        /// 이전버젼 소스, 모든 클라이언트가 업데이트되면 지울 것
        /// </summary>
        /// <param name="Strm"></param>
        /// <returns></returns>
        [Obsolete("모든 클라이언트가 2012.5 이상으로 업데이트되면 지울 것")]
        public static string GetXmlFromStreamObsolete(Stream Strm)
        {
            // Fixed 32 KB buffer; a message longer than that throws inside the try and ends as an
            // empty string.
            byte[] bXml = new byte[32 * 1024];

            int response = 0;
            // Starts at -1 so the pre-increment below stores the first byte at index 0; it always
            // holds the index of the last byte written.
            int currentBufLength = -1;

            try
            {
                while ((response = Strm.ReadByte()) != -1)
                {
                    byte bCurrent = (byte)response;

                    bXml[++currentBufLength] = bCurrent;

                    // Stops at the byte pair '/' then '>' (47, 62), which closes a self-closing
                    // element, or at EndOfMessage. The terminator is kept in the returned text.
                    if ((bCurrent == (byte)62 && currentBufLength > 0 && bXml[currentBufLength - 1] == (byte)47) || (bCurrent == CTcpCommon.Const.EndOfMessage))
                    {
                        return Encoding.UTF8.GetString(bXml, 0, currentBufLength + 1);
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }

            return "";
        }

        /// <summary>
        /// 현재버젼 소스
        /// </summary>
        /// <param name="Strm"></param>
        /// <returns></returns>
        public static string GetXmlFromStream(Stream Strm)
        {
            // Reading one byte at a time means no bytes past the terminator are taken from the
            // stream, which GetTcpXmlSingle needs, because any payload comes right after it.
            List<byte> lstXmlByte = new List<byte>();

            int response = 0;

            while ((response = Strm.ReadByte()) != -1)
            {
                byte bCurrent = (byte)response;

                if (bCurrent == CTcpCommon.Const.EndOfMessage)
                {
                    // The terminator byte is not part of the returned text.
                    return Encoding.UTF8.GetString(lstXmlByte.ToArray(), 0, lstXmlByte.Count);
                }

                lstXmlByte.Add(bCurrent);
            }

            // When the stream ends before a terminator, the bytes collected so far are discarded
            // and an empty string is returned.
            return string.Empty;
        }

        /// <summary>
        /// (FromClient) 메시지를 수신하여 CTcpXml 로 리턴한다.(Sync Method)
        /// </summary>
        /// <param name="tclient"></param>
        /// <returns></returns>
        [Obsolete("모든 클라이언트가 2012.5 이상으로 업데이트되면 지울 것")]
        public static KeyValuePair<CTcpXml, string> ReceiveAsTcpXml(TcpClient tclient)
        {
            bool chkIsRemote = false;

            NetworkStream networkStream = null;

            try
            {
                // chkIsRemote becomes true only when GetStream succeeds; otherwise the socket
                // fallback below is used.
                networkStream = tclient.GetStream(); chkIsRemote = true;
            }
            catch (Exception)
            {
            }

            List<CTcpXml> lstTcpXml = new List<CTcpXml>();

            string ReceivedAll = "";

            try
            {

                byte[] bXml = new byte[0];

                if (chkIsRemote)
                {
                    bXml = CFile.GetByteFromStream2(networkStream);
                }
                else
                {
                    int current = 0;
                    int response = 0;
                    byte[] bXmlCurrent = null;

                    // Without a stream, it drains whatever the socket reports as available and
                    // stops when Available is 0 or a Receive returns 0 bytes.
                    while ((response = tclient.Available) > 0)
                    {
                        bXmlCurrent = new byte[response];

                        current = tclient.Client.Receive(bXmlCurrent);

                        if (current == 0)
                            break;

                        bXml = CFile.Combine(bXml, bXmlCurrent);
                    }
                }

                ReceivedAll = CFile.GetStringFromByte(bXml);

            }
            catch (Exception ex)
            {
                // The raw text received before the failure is logged; the exception is rethrown
                // wrapped with the same message.
                Log.WriteLog(ReceivedAll, ex);
                throw new Exception(ex.Message, ex);
            }

            CTcpXml tcpXml = CTcpXml.XmlToClass(ReceivedAll);

            return new KeyValuePair<CTcpXml, string>(tcpXml, ReceivedAll);
        }

        public static CTcpXml ReceiveAsTcpXmlSingle(Stream Strm)
        {
            // A null Key covers an empty read, an unparsable message, and the default pair
            // returned on either.
            KeyValuePair<CTcpXml, string> kv = GetTcpXmlSingle(Strm);

            if (kv.Key == null)
                return null;

            return kv.Key;
        }

        /// <summary>
        /// Reads one framed message, then, if its type needs it, a trailing payload, and returns
        /// the parsed object together with its XML text.
        /// </summary>
        private static KeyValuePair<CTcpXml, string> GetTcpXmlSingle(Stream Strm)
        {
            string strXml = GetXmlFromStream(Strm);

            if (string.IsNullOrEmpty(strXml))
                return default(KeyValuePair<CTcpXml, string>);

            CTcpXml tcpXml = CTcpXml.XmlToClass(strXml);
            if (tcpXml == null)
                return default(KeyValuePair<CTcpXml, string>);

            if (CTcpCommon.IsTrace)
            {
                Log.WriteLog(LogTypes.TcpXmlReceive, tcpXml.FromKey, "CTcpCommon", "GetTcpXmlSingle", "", strXml);
            }

            // MessageTypeAttribute on the message type names the field that receives the payload;
            // with no field named, the header alone is the whole message.
            string strField = MessageTypeAttribute.GetAttribute(tcpXml.Type).FieldForByteSize;
            if (string.IsNullOrEmpty(strField))
                return new KeyValuePair<CTcpXml, string>(tcpXml, strXml);

            long ByteSize = tcpXml.ByteSize;

            // A declared field with ByteSize 0 means no payload follows, so nothing more is read
            // from the stream.
            if (ByteSize == 0)
                return new KeyValuePair<CTcpXml, string>(tcpXml, strXml);

            CFile fileTemp = new CFile();
            // Reads exactly ByteSize bytes after the terminator and turns them into a string for
            // the named field.
            string strDataString = fileTemp.GetStringFromStream(Strm, ByteSize);

            CTcpXml.SetFieldOrPropertyValue(tcpXml, strField, strDataString);

            // Serialized again so the returned text includes the payload now stored in the field.
            strXml = tcpXml.ClassToXmlString(false);

            return new KeyValuePair<CTcpXml, string>(tcpXml, strXml);
        }

        /// <summary>
        /// Splits text that may hold several messages on "/&gt;", keeps only pieces that start with
        /// "&lt;?", and puts the "/&gt;" back on each. Other pieces become empty strings rather
        /// than being removed, so callers must skip "". For example, a trailing piece that is only
        /// an EndOfMessage character trims to length 0 and becomes "".
        /// </summary>
        public static string[] SplitXmlAll(string ReceivedAll)
        {
            string[] arrReceived = ReceivedAll.Split(new string[] { "/>" }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < arrReceived.Length; i++)
            {
                // 함께 받은 앞 메시지의 끝 표시를 떼어낸다.
                arrReceived[i] = arrReceived[i].TrimStart((char)CTcpCommon.Const.EndOfMessage);
                // Any piece of two characters or fewer cannot begin with "<?" plus content, so it
                // is blanked without calling Substring.
                if (arrReceived[i].Length <= 2)
                {
                    arrReceived[i] = ""; continue;
                }

                else if (arrReceived[i].Substring(0, 2) != "<?")
                {
                    arrReceived[i] = ""; continue;
                }

                arrReceived[i] = arrReceived[i] + "/>"; // "/>" 복구시키기
            }

            return arrReceived;
        }

        /// <summary>
        /// Length is the count of bytes filled in bXml, so the last received byte sits at Length -
        /// 1; zero or negative means nothing has been received yet.
        /// </summary>
        public static bool IsEndOfMessage(byte[] bXml, int Length)
        {
            if (Length <= 0)
                return false;

            if (bXml[Length - 1] == CTcpCommon.Const.EndOfMessage)
                return true;

            return false;
        }

        public static string GetRemoteLocalAddress(Socket sck, out string RemoteAddressIs, out string LocalAddressIs)
        {
            // Both outputs start as "" so either address stays empty if reading an endpoint
            // throws, which is then swallowed.
            RemoteAddressIs = ""; LocalAddressIs = "";
            try
            {
                RemoteAddressIs = ((IPEndPoint)sck.RemoteEndPoint).Address.ToString();
                LocalAddressIs = ((IPEndPoint)sck.LocalEndPoint).Address.ToString();
            }
            catch (Exception) { }

            return CTcpCommon.GetRemoteToLocalAddress(RemoteAddressIs, LocalAddressIs);
        }

        public static string GetRemoteToLocalAddress(string RemoteAddress, string LocalAddress)
        {
            // Gives a "remote->local" label used in trace log entries.
            return RemoteAddress + @"->" + LocalAddress;
        }

        /// <summary>
        /// Replies Success to the request in e, with the given file info list, written to the
        /// request's stream.
        /// </summary>
        public static void WriteResponseFileHeaderList(CTcpReceiveEventArgs e, int SiteSeq, int GroupSeq, CFileInfoForTcpXml[] aFileInfo)
        {
            CTcpXml resFile = new CTcpXml(MessageType.Response, SiteSeq, GroupSeq);

            // OriginalSeq echoes the request's Seq so the requester can pair this response with
            // its request.
            resFile.OriginalSeq = e.TcpXml.Seq;
            resFile.ResponseType = TcpResponseType.Success;
            resFile.ErrMsg = "";

            resFile.FileInfoList = aFileInfo;

            string strXmlMessage = resFile.ClassToXmlString(true);
            byte[] bXml = CFile.GetByteFromString(strXmlMessage);

            string RemoteLocalAddress = GetRemoteToLocalAddress(e.RemoteAddress, e.LocalAddress);

            // Logged before writing, so the trace entry exists even if the write fails.
            if (CTcpCommon.IsTrace)
            {
                Log.WriteLog(LogTypes.TcpXmlSend, e.TcpXml.FromKey, "CTcpCommon", "WriteResponseFileHeaderList", RemoteLocalAddress, strXmlMessage);
            }

            CFile.WriteStreamFromByte(bXml, e.Strm);
        }

        /// <summary>
        /// Same reply shape as WriteResponseFileHeaderList, but it carries one file's size, last
        /// write time and name instead of a list.
        /// </summary>
        public static void WriteResponseFileHeader(CTcpReceiveEventArgs e, int SiteSeq, int GroupSeq, long FileSize, DateTime FileLastWriteTime, string FileName)
        {
            CTcpXml resFile = new CTcpXml(MessageType.Response, SiteSeq, GroupSeq);

            resFile.OriginalSeq = e.TcpXml.Seq;
            resFile.ResponseType = TcpResponseType.Success;
            resFile.ErrMsg = "";

            resFile.FileSize = FileSize;
            resFile.FileLastWriteTime = FileLastWriteTime;
            resFile.FileName = FileName;

            string strXmlMessage = resFile.ClassToXmlString(true);
            byte[] bXml = CFile.GetByteFromString(strXmlMessage);

            string RemoteLocalAddress = GetRemoteToLocalAddress(e.RemoteAddress, e.LocalAddress);

            if (CTcpCommon.IsTrace)
            {
                Log.WriteLog(LogTypes.TcpXmlSend, e.TcpXml.FromKey, "CTcpCommon", "WriteResponseFileHeader", RemoteLocalAddress, strXmlMessage);
            }

            CFile.WriteStreamFromByte(bXml, e.Strm);
        }

        /// <summary>
        /// Replies with the given response type and error text instead of Success, using the same
        /// OriginalSeq correlation.
        /// </summary>
        public static void WriteResponseError(CTcpReceiveEventArgs e, int SiteSeq, int GroupSeq, TcpResponseType ResponseType, string ErrMsg)
        {
            CTcpXml resErr = new CTcpXml(MessageType.Response, SiteSeq, GroupSeq);

            resErr.OriginalSeq = e.TcpXml.Seq;
            resErr.ResponseType = ResponseType;
            resErr.ErrMsg = ErrMsg;

            string strXmlMessage = resErr.ClassToXmlString(true);
            byte[] bXml = CFile.GetByteFromString(strXmlMessage);

            string RemoteLocalAddress = GetRemoteToLocalAddress(e.RemoteAddress, e.LocalAddress);

            if (CTcpCommon.IsTrace)
            {
                Log.WriteLog(LogTypes.TcpXmlSend, e.TcpXml.FromKey, "CTcpCommon", "WriteResponseError", RemoteLocalAddress, strXmlMessage);
            }

            CFile.WriteStreamFromByte(bXml, e.Strm);
        }

        /// <summary>
        /// Builds a ResponseTest reply that echoes the request's Value and Seq without writing it
        /// anywhere.
        /// </summary>
        public static CTcpXml GetResponseTest(CTcpXml TcpXml)
        {
            return new CTcpXml(MessageType.ResponseTest, TcpXml.SiteSeq, TcpXml.GroupSeq)
            {
                OriginalSeq = TcpXml.Seq,
                Value = TcpXml.Value
            };
        }

		#region public static property

		public static string AppFolder
		{
			get { return _AppFolder; }
		}

		public static string FolderForTcp
		{
			// GetSetting is called again on each access, and "" is returned when the key is
			// absent.
			get { return _XmlConfig.GetSetting("FolderForTcp", ""); }
		}

		public static string FolderForUpdate
		{
			get { return _XmlConfig.GetSetting("FolderForUpdate", ""); }
		}

		public static string ServerHost
		{
			get { return _XmlConfig.GetSetting("ServerHost", ""); }
		}

		public static int PortMessageToListen
		{
            // Falls back to the Const port when the setting is absent; Convert.ToInt32 throws
            // FormatException if the configured value is not numeric.
            get { return Convert.ToInt32(_XmlConfig.GetSetting("PortMessageToListen", CTcpCommon.Const.Port4510TcpMessageToListen)); }
		}

		public static int PortMessageSyncToListen
		{
            get { return Convert.ToInt32(_XmlConfig.GetSetting("PortMessageSyncToListen", CTcpCommon.Const.Port4511TcpMessageSyncToListen)); }
		}

        public static int PortFileToListen
        {
            get { return Convert.ToInt32(_XmlConfig.GetSetting("PortFileToListen", CTcpCommon.Const.Port4512TcpFileToListen)); }
        }

        public static int PortMessageToConnect
		{
            get { return Convert.ToInt32(_XmlConfig.GetSetting("PortMessageToConnect", CTcpCommon.Const.Port4520TcpMessageToConnect)); }
		}

        public static int PortMessageSyncToConnect
        {
            get { return Convert.ToInt32(_XmlConfig.GetSetting("PortMessageSyncToConnect", CTcpCommon.Const.Port4521TcpMessageSyncToConnect)); }
        }

		public static int PortPolicyForSilverlight
		{
            get { return Convert.ToInt32(_XmlConfig.GetSetting("PortPolicyForSilverlight", CTcpCommon.Const.Port943PolicyForSilverlight)); }
		}

		public static bool IsTrace
		{
			get
			{
                if (_IsTrace == null)
                    return true;

				return (bool) _IsTrace;
			}
			set
			{
				_IsTrace = value;
			}
		}

		#endregion

		#region struct Const

		/// <summary>
		/// EndOfMessage (4) is the terminator byte that the stream readers, IsEndOfMessage and
		/// SplitXmlAll all rely on; senders must append it for GetXmlFromStream to return a
		/// message.
		/// </summary>
		public struct Const
		{
			public const Int32 Port4510TcpMessageToListen = 4510;			// 소켓을 Listen 한다.
			public const Int32 Port4511TcpMessageSyncToListen = 4511;			// 소켓을 Listen 한다.
            public const Int32 Port4512TcpFileToListen = 4512;       // 소켓을 Listen 한다.
            public const Int32 Port4520TcpMessageToConnect = 4520;			// 소켓을 Connect 한다.
			public const Int32 Port4521TcpMessageSyncToConnect = 4521;			// 소켓을 Connect 한다.
			public const Int32 Port4522TcpFileToConnect = 4522;			// 소켓을 Connect 한다.
			public const Int32 Port943PolicyForSilverlight = 943;

			public const Int32 BufferLengthReceive = 256;

			public const byte EndOfMessage = 4;

			public const Int32 SecondsWaitUntilAvailable = 10;
		}

		#endregion
	}
}
