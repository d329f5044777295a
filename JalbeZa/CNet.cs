/*
 * Downloads over HTTP as text, as an in-memory stream or into a file. The file download reuses
 * CFile's chunked transfer when the length is known and forwards its progress events as this
 * object's own.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace JalbeZa
{
    public class CNet
    {
        public event EventHandler<CDownloadProgressChangedEventArgs> DownloadProgress;

        /// <summary>
        /// 사용할 수 있는 네트워크 연결이 있으면 true
        /// </summary>
        public static bool GetInternetConnected()
        {
            // True when any interface is up, which does not prove that an outside host can be
            // reached.
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public static string GetTextFromUrl(string Url)
        {
            return GetTextFromUrl(Url, Encoding.UTF8);
        }

        public static string GetTextFromUrl(string Url, Encoding Enc)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Encoding = Enc;
                return wc.DownloadString(Url);
            }
        }

        /// <summary>
        /// 주소의 내용을 모두 받아 메모리 스트림으로 준다.
        /// </summary>
        public static Stream GetStreamFromUrl(string Url)
        {
            using (WebClient wc = new WebClient())
            {
                // The whole response is held in memory; the stream outlives the WebClient because
                // it wraps a separate byte array.
                return new MemoryStream(wc.DownloadData(Url));
            }
        }

        /// <summary>
        /// 주소의 파일을 받아 FullPath에 저장한다. Overwrite가 false이고 파일이 있으면 IOException
        /// </summary>
        public void DownloadFile(string Url, string FullPath, bool Overwrite)
        {
            // This check runs before any request, so an existing file is never touched when
            // Overwrite is false.
            if (!Overwrite && File.Exists(FullPath))
                throw new IOException(FullPath + " 파일이 이미 있습니다.");

            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(Url);
            using (HttpWebResponse Response = (HttpWebResponse)Request.GetResponse())
            using (Stream Strm = Response.GetResponseStream())
            {
                CFile FileUtil = new CFile();
                // Progress is forwarded with this CNet as sender, so callers subscribe only here.
                FileUtil.DownloadProgress += (sender, e) =>
                {
                    if (DownloadProgress != null)
                        DownloadProgress(this, e);
                };

                // ContentLength is -1 when the server sends no length. A known length copies in
                // chunks with progress and throws if the body is shorter.
                if (Response.ContentLength >= 0)
                {
                    FileUtil.WriteFileFromStream(Strm, FullPath, Response.ContentLength);
                }
                else
                {
                    // With no length known, the whole body is read into memory and written at
                    // once, with no progress events.
                    CFile.WriteByteToFile(FullPath, CFile.GetByteFromStream(Strm));
                }
            }
        }
    }
}
