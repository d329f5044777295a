// Stand-in for the update web page (UpdateXml.aspx and the files beside it) and the site's
// /tool/Upload.aspx, /tool/CopyUploaded.aspx and /tool/UserHostAddress.aspx, over the served folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Xml.Linq;
using AutoUpdateUtil;
using JalbeZa;
using PrisaRio;

namespace StandInServer
{
    /// <summary>
    /// One HTTP request per connection. The request line may carry a full URL, as a proxy is sent
    /// one, so a site's host name pointed here by a proxy setting is served as well.
    /// </summary>
    public class CHttpStandIn
    {
        readonly string _Folder;

        public CHttpStandIn(string Folder)
        {
            _Folder = Folder;
        }

        public void Serve(TcpClient Client)
        {
            NetworkStream Strm = Client.GetStream();
            string[] aRequestLine = ReadLine(Strm).Split(' ');
            long ContentLength = 0;
            string Line;
            // Only Content-Length sizes the body here, so a request sent with chunked
            // Transfer-Encoding, which an HTTP/1.1 server must accept, is read as having no body.
            while ((Line = ReadLine(Strm)) != "")
            {
                string Name, Value;
                CArray.SplitToVariable(Line, ':', out Name, out Value);
                if (Name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                    ContentLength = Convert.ToInt64(Value.Trim());
                else if (Name.Equals("Expect", StringComparison.OrdinalIgnoreCase))
                    CFile.WriteStreamFromByte(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), Strm);
            }

            MemoryStream Body = new MemoryStream();
            new CFile().WriteStreamFromStream(Strm, new List<Stream>() { Body }, ContentLength);

            Uri Url = new Uri(new Uri("http://127.0.0.1/"), aRequestLine[1]);
            string RemoteAddress = ((IPEndPoint)Client.Client.RemoteEndPoint).Address.ToString();
            Console.WriteLine("{0} {1} {2}", aRequestLine[0], Url.PathAndQuery, RemoteAddress);

            string Status = "200 OK";
            byte[] Answer = GetAnswer(Uri.UnescapeDataString(Url.AbsolutePath), HttpUtility.ParseQueryString(Url.Query), Body.ToArray(), RemoteAddress, ref Status);
            // Every answer, a served file included, goes out as text/xml in UTF-8 and the
            // connection then closes; a web server would instead type a static file by its
            // extension.
            string Header = "HTTP/1.1 " + Status + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + Answer.Length + "\r\nConnection: close\r\n\r\n";
            CFile.WriteStreamFromByte(CFile.Combine(Encoding.ASCII.GetBytes(Header), Answer), Strm);
        }

        byte[] GetAnswer(string UrlPath, NameValueCollection Query, byte[] Body, string RemoteAddress, ref string Status)
        {
            string FileName = CPath.GetFileName(UrlPath, '/');
            if (FileName.Equals(CUpdate.Const.AspxNameForUpdate, StringComparison.OrdinalIgnoreCase))
            {
                string ErrMsg;
                string Toc = CUpdate.GetToc(Path.Combine(MapPath(CPath.GetFolderName(UrlPath, '/')), "TOC.xml"), out ErrMsg);
                return CFile.GetByteFromString(ErrMsg == "" ? Toc : "%ERROR% " + ErrMsg);
            }

            switch (UrlPath.ToLower())
            {
                case "/tool/userhostaddress.aspx":
                    return CFile.GetByteFromString(RemoteAddress);

                case "/tool/upload.aspx":
                    return GetReturn(() =>
                    {
                        UploadTypes UploadType = (UploadTypes)Enum.Parse(typeof(UploadTypes), Query["UploadType"]);
                        string FileUrl = CUpload.GetRealUploadFullUrl(UploadType, Query["Seq"]);
                        string FullPath = MapPath(FileUrl);
                        Directory.CreateDirectory(Path.GetDirectoryName(FullPath));
                        CFile.WriteByteToFile(FullPath, Body);
                        return new[] { new XAttribute("Key", Query["Seq"]), new XAttribute("FileName", Query["FileName"] ?? ""), new XAttribute("FileUrlWithNoDomain", FileUrl) };
                    });

                case "/tool/copyuploaded.aspx":
                    return GetReturn(() =>
                    {
                        string FullPathFrom = MapPath(CUpload.GetRealUploadFullUrl((UploadTypes)Enum.Parse(typeof(UploadTypes), Query["UploadTypeFrom"]), Query["KeyFrom"]));
                        string FullPathTo = MapPath(CUpload.GetRealUploadFullUrl((UploadTypes)Enum.Parse(typeof(UploadTypes), Query["UploadTypeTo"]), Query["KeyTo"]));
                        if (File.Exists(FullPathTo))
                            throw new Exception(FullPathTo + " 파일이 존재합니다.");
                        Directory.CreateDirectory(Path.GetDirectoryName(FullPathTo));
                        File.Copy(FullPathFrom, FullPathTo);
                        return new[] { new XAttribute("ErrMsg", "") };
                    });
            }

            string FullPathFile = MapPath(UrlPath);
            if (!File.Exists(FullPathFile))
            {
                Status = "404 Not Found";
                return CFile.GetByteFromString(UrlPath + " 파일이 없습니다.");
            }
            return CFile.GetByteFromFile(FullPathFile);
        }

        /// <summary>
        /// A page's answer: Return with IsSuccess 1 and the page's attributes, or IsSuccess 0 and ErrMsg.
        /// </summary>
        static byte[] GetReturn(Func<XAttribute[]> Page)
        {
            XElement Return;
            try
            {
                Return = new XElement("Return", new XAttribute("IsSuccess", "1"), Page());
            }
            catch (Exception ex)
            {
                Return = new XElement("Return", new XAttribute("IsSuccess", "0"), new XAttribute("ErrMsg", ex.Message));
            }
            return CFile.GetByteFromString(Return.ToString());
        }

        /// <summary>
        /// A site path (/a/b) as a path under the served folder.
        /// </summary>
        string MapPath(string UrlPath)
        {
            return Path.Combine(_Folder, UrlPath.TrimStart('/'));
        }

        static string ReadLine(Stream Strm)
        {
            List<byte> aByte = new List<byte>();
            int Read;
            while ((Read = Strm.ReadByte()) != -1 && Read != '\n')
            {
                aByte.Add((byte)Read);
            }
            return Encoding.UTF8.GetString(aByte.ToArray()).TrimEnd('\r');
        }
    }
}
