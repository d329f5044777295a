/*
 * Checks how CTcpXml messages survive being written as XML and parsed back, and how CTcpCommon
 * reads them and its configuration. ReadBack sends a message through the same path a network read
 * uses: ClassToXmlString, then bytes, then ReceiveAsTcpXmlSingle on a stream. Other tests cover
 * required fields, unknown type names, Seq uniqueness under parallel construction, and a
 * byte-counted body that follows the XML. The extern alias reaches the NTTaggedData type inside
 * the TcpUtil assembly for a check of its time fields. The last test writes TcpConfig.xml beside
 * the program and deletes it again, so settings revert to the Const defaults.
 */
extern alias TcpUtilAssembly;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using JalbeZa;
using TcpUtil;
using Xunit;
using NTTaggedData = TcpUtilAssembly::ICSharpCode.SharpZipLib.Zip.NTTaggedData;

namespace Tests
{
    public class TcpUtilTests
    {
        static CTcpXml ReadBack(CTcpXml Sent)
        {
            // ClassToXmlString(true) gives the form sent on the wire, so parsing its bytes tests
            // the network format without a socket.
            byte[] Bytes = CFile.GetByteFromString(Sent.ClassToXmlString(true));
            return CTcpCommon.ReceiveAsTcpXmlSingle(new MemoryStream(Bytes));
        }

        [Fact]
        public void CTcpXml_message_becomes_xml_and_reads_back_with_the_same_values()
        {
            CTcpXml Sent = new CTcpXml(MessageType.RequestFileForUpdate2, 3, 4);
            Sent.Folder = @"upd\sub";
            // Korean text, a space, '<' and '&' in the file name check that the XML writer escapes
            // and restores them.
            Sent.FileName = "한글 <a&b>.txt";
            // The size is larger than an int can hold, so it must be carried as a 64-bit value.
            Sent.FileSize = 1234567890123;
            // The 123 milliseconds check that the time keeps sub-second precision.
            Sent.FileLastWriteTime = new DateTime(2012, 5, 6, 7, 8, 9, 123);
            Sent.ResponseType = TcpResponseType.Success;
            // False is set explicitly, so the round trip must keep a false value rather than drop
            // it.
            Sent.RemoveSameOldUser = false;
            Sent.FileInfoList = new[]
            {
                new CFileInfoForTcpXml() { FullPath = @"c:\a.txt" },
                new CFileInfoForTcpXml() { FullPath = @"c:\b;c.txt", FileSize = 70, LastWriteTime = new DateTime(2013, 1, 2, 3, 4, 5) }
            };
            Sent.aParamIn = new[]
            {
                new SqlParameter("@Id", SqlDbType.Int) { Value = 7 },
                new SqlParameter("@Name", SqlDbType.NVarChar, 50) { Value = "홍길동" },
                new SqlParameter("@When", SqlDbType.DateTime) { Value = new DateTime(2011, 12, 31, 23, 59, 58) }
            };
            Sent.aParamOut = new[] { new SqlParameter("@Count", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 5L } };

            CTcpXml Received = ReadBack(Sent);

            Assert.Equal(Sent.Seq, Received.Seq);
            Assert.Equal((Enum)MessageType.RequestFileForUpdate2, Received.Type);
            Assert.Equal(3, Received.SiteSeq);
            Assert.Equal(4, Received.GroupSeq);
            Assert.Equal(Sent.Folder, Received.Folder);
            Assert.Equal(Sent.FileName, Received.FileName);
            Assert.Equal(Sent.FileSize, Received.FileSize);
            Assert.Equal(Sent.FileLastWriteTime, Received.FileLastWriteTime);
            Assert.Equal(TcpResponseType.Success, Received.ResponseType);
            Assert.False(Received.RemoveSameOldUser);
            // ResponseRequired was never set, so it must read back as null rather than as a
            // default value.
            Assert.Null(Received.ResponseRequired);
            // The entries are compared by their ToString text, and the two following asserts check
            // size and path directly.
            Assert.Equal(new[] { Sent.FileInfoList[0].ToString(), Sent.FileInfoList[1].ToString() },
                new[] { Received.FileInfoList[0].ToString(), Received.FileInfoList[1].ToString() });
            Assert.Equal(70, Received.FileInfoList[1].FileSize);
            Assert.Equal(@"c:\b;c.txt", Received.FileInfoList[1].FullPath);
            for (int i = 0; i < Sent.aParamIn.Length; i++)
            {
                Assert.Equal(Sent.aParamIn[i].ParameterName, Received.aParamIn[i].ParameterName);
                Assert.Equal(Sent.aParamIn[i].SqlDbType, Received.aParamIn[i].SqlDbType);
                Assert.Equal(Sent.aParamIn[i].Size, Received.aParamIn[i].Size);
                Assert.Equal(Sent.aParamIn[i].Value, Received.aParamIn[i].Value);
                // Direction is asserted as Input, so parameters in aParamIn come back as input
                // parameters.
                Assert.Equal(ParameterDirection.Input, Received.aParamIn[i].Direction);
            }
            Assert.Equal(ParameterDirection.Output, Received.aParamOut[0].Direction);
            // The output parameter's Value must come back as a long equal to 5, not just as
            // matching text.
            Assert.Equal(5L, Received.aParamOut[0].Value);
        }

        [Fact]
        public void CTcpXml_refuses_a_message_that_lacks_a_required_field()
        {
            CTcpXml Sent = new CTcpXml(MessageType.RequestFileForUpdate2);
            Sent.Folder = "upd";

            // ReadBack covers both writing and reading, so either step may raise the error, but
            // the message must name FileName.
            Exception ex = Assert.Throws<Exception>(() => ReadBack(Sent));
            Assert.Equal("FileName 값을 지정하지 않았습니다.", ex.Message);
        }

        [Fact]
        public void CTcpXml_a_message_that_names_a_class_or_enum_type_this_version_lacks_reads_as_none()
        {
            string Xml = new CTcpXml(MessageType.RequestTest).ClassToXmlString(true);
            // One variant renames the quoted class name and the other the enum type name before
            // the '|' separator, each to a name that does not exist.
            foreach (string Unknown in new[] { Xml.Replace("\"TcpUtil.CTcpXml\"", "\"TcpUtil.CTcpXmlNewer\""), Xml.Replace("TcpUtil.MessageType|", "TcpUtil.MessageTypeNewer|") })
            {
                // This guards against a Replace that found nothing, which would leave the test
                // checking the unchanged message.
                Assert.NotEqual(Xml, Unknown);
                // A message naming an unknown type parses to null instead of throwing.
                Assert.Null(CTcpCommon.ReceiveAsTcpXmlSingle(new MemoryStream(CFile.GetByteFromString(Unknown))));
            }
        }

        [Fact]
        public void CTcpXml_gives_each_message_its_own_Seq_when_threads_make_them_at_once()
        {
            int[] aSeq = new int[200000];
            // 200000 messages are built from parallel threads, so duplicate Seq values would
            // appear if numbering were not thread-safe.
            System.Threading.Tasks.Parallel.For(0, aSeq.Length, i => aSeq[i] = new CTcpXml(MessageType.RequestTest).Seq);
            Assert.Equal(aSeq.Length, aSeq.Distinct().Count());
        }

        [Fact]
        public void CTcpCommon_reads_the_field_that_follows_the_xml_by_its_byte_size()
        {
            string Toc = "<body><item filename=\"한글.txt\" /></body>";
            CTcpXml Sent = new CTcpXml(MessageType.ResponseTocForUpdate3);
            // ByteSize is the count of bytes from CFile.GetByteFromString, which for the Korean
            // text differs from the character count.
            Sent.ByteSize = CFile.GetByteFromString(Toc).Length;

            MemoryStream Strm = new MemoryStream();
            // The word "next" after the body checks that the reader stops exactly ByteSize bytes
            // past the XML.
            CFile.WriteStreamFromByte(CFile.GetByteFromString(Sent.ClassToXmlString(true) + Toc + "next"), Strm);
            Strm.Position = 0;
            CTcpXml Received = CTcpCommon.ReceiveAsTcpXmlSingle(Strm);

            Assert.Equal(Toc, Received.Toc);
            // The stream must be left at the 'n' of "next", proving no extra byte was consumed.
            Assert.Equal('n', (char)Strm.ReadByte());
        }

        [Fact]
        public void NTTaggedData_gives_back_the_three_times()
        {
            NTTaggedData Sent = new NTTaggedData();
            Sent.LastModificationTime = new DateTime(2012, 3, 4, 5, 6, 7);
            Sent.LastAccessTime = new DateTime(2013, 4, 5, 6, 7, 8);
            Sent.CreateTime = new DateTime(2011, 2, 3, 4, 5, 6);

            byte[] Data = Sent.GetData();
            NTTaggedData Received = new NTTaggedData();
            Received.SetData(Data, 0, Data.Length);

            // GetData must produce 32 bytes for the three times.
            Assert.Equal(32, Data.Length);
            Assert.Equal(Sent.LastModificationTime, Received.LastModificationTime);
            Assert.Equal(Sent.LastAccessTime, Received.LastAccessTime);
            Assert.Equal(Sent.CreateTime, Received.CreateTime);
        }

        [Fact]
        public void CTcpCommon_reads_TcpConfig_xml_beside_the_program_and_falls_back_to_the_Const_ports()
        {
            // The file goes in the folder CAssembly.GetFolder returns, where CTcpCommon is
            // expected to look for it.
            string ConfigPath = Path.Combine(CAssembly.GetFolder(), "TcpConfig.xml");
            File.WriteAllText(ConfigPath, "<config><ServerHost>127.0.0.1</ServerHost><PortMessageSyncToConnect>5521</PortMessageSyncToConnect>"
                + "<FolderForUpdate>upd</FolderForUpdate><FolderForTcp>tcp</FolderForTcp></config>");
            try
            {
                Assert.Equal("127.0.0.1", CTcpCommon.ServerHost);
                Assert.Equal(5521, CTcpCommon.PortMessageSyncToConnect);
                Assert.Equal("upd", CTcpCommon.FolderForUpdate);
                Assert.Equal("tcp", CTcpCommon.FolderForTcp);
                // PortMessageToListen is absent from the file, so it falls back to its Const
                // value.
                Assert.Equal(CTcpCommon.Const.Port4510TcpMessageToListen, CTcpCommon.PortMessageToListen);
            }
            finally
            {
                // Deleting in finally keeps the settings from reaching other tests even when an
                // assertion fails.
                File.Delete(ConfigPath);
            }

            // These reads follow the delete, so the values must be read again on each access
            // rather than kept from the reads above.
            Assert.Equal(CTcpCommon.Const.Port4521TcpMessageSyncToConnect, CTcpCommon.PortMessageSyncToConnect);
            Assert.Equal(CTcpCommon.Const.Port4512TcpFileToListen, CTcpCommon.PortFileToListen);
            // With no file, ServerHost is the empty string.
            Assert.Equal("", CTcpCommon.ServerHost);
        }
    }
}
