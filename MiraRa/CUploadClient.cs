/*
 * Sends files and copy requests to a web server without blocking the caller and reports the
 * outcome through two callbacks. UploadFile POSTs the bytes to Upload.aspx: RequestProceed writes
 * the body, then ResponseProceed reads the reply. CopyUploaded sends no body and goes straight to
 * ResponseProceed with a request to CopyUploaded.aspx. ResponseProceed takes the attributes of a
 * Return element from the XML reply and posts them to OnUploadCompleted, and exceptions caught in
 * either callback are posted to OnErrorRaised. Both posts go through the synchronization context
 * captured in the constructor.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Threading;

namespace MiraRa
{
    /// <summary>
    /// Url, FileContent and Tag come from the request; the other fields stay null or false unless
    /// the reply's Return element carries the matching attribute.
    /// </summary>
    public class CUploadClientEventArgs : EventArgs
    {
        public string Url;
        public bool IsSuccess;
        public string Key;
        public string FileName;
        public byte[] FileContent;
        public string FileUrlWithNoDomain;
        public string ErrMsg;
        public object Tag;
    }

    public class CErrorRaisedEventArgs : EventArgs
    {
        public Exception ex;
    }
    
    /// <summary>
    /// 웹 서버로 파일을 전송합니다.
    /// </summary>
    public class CUploadClient
    {
        /// <summary>
        /// Each handler gets a single object: a CUploadClientEventArgs for completion, a
        /// CErrorRaisedEventArgs for errors.
        /// </summary>
        public SendOrPostCallback OnUploadCompleted;
        public SendOrPostCallback OnErrorRaised;

        private SynchronizationContext mSyncContext;
        private string mUrl;

        private string _UrlServer;

        /// <summary>
        /// Holds the bytes of the last upload whose reply was read, by reference; FileContentOld
        /// hands them out.
        /// </summary>
        byte[] _FileContentOld;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="UrlServer">서버의 UrlServer</param>
        public CUploadClient(string UrlServer)
        {
            _UrlServer = UrlServer;
            // Captured here so callbacks reach handlers on the constructing thread; build the
            // client on the UI thread when handlers touch controls.
            this.mSyncContext = SynchronizationContext.Current;
        }

        public void UploadFile(
            PrisaRio.UploadTypes UploadType,
            int Seq,
            string FileName,
            byte[] FileContent,
            object Tag)
        {
            string sUrl = _UrlServer + "/tool/Upload.aspx";

            // UploadType is sent by its enum name and only FileName is escaped; Seq 5 with "a
            // b.hwp" ends the URL in "&Seq=5&FileName=a%20b.hwp", and a null name leaves FileName
            // empty.
            mUrl = sUrl + 
                "?UploadType=" + UploadType +
                "&Seq=" + Seq +
                "&FileName=" + (FileName == null ? null : Uri.EscapeDataString(FileName));

            HttpWebRequest oRequest = (HttpWebRequest)HttpWebRequest.Create(new Uri(mUrl));
            oRequest.ContentType = @"application/x-www-form-urlencoded";
            oRequest.Method = @"POST";

            var oInfo = new SendInfo()
            {
                Request = oRequest,
                FileContent = FileContent,
                Tag = Tag
            };

            // Returns without waiting; the body is written later in RequestProceed.
            oRequest.BeginGetRequestStream(new AsyncCallback(RequestProceed), oInfo);
        }

        public void UploadFile(
            PrisaRio.UploadTypes UploadType,
            int Seq,
            string FileName,
            byte[] FileContent)
        {
            UploadFile(UploadType, Seq, FileName, FileContent, null);
        }

        public void CopyUploaded(
            PrisaRio.UploadTypes UploadTypeFrom,
            PrisaRio.UploadTypes UploadTypeTo,
            Object KeyFrom,
            Object KeyTo,
            Object Tag)
        {
            string sUrl = _UrlServer + "/tool/CopyUploaded.aspx";

            // Keys go in unescaped through ToString, so a null key throws here in the caller,
            // before any request is made.
            string sCopyUrl = sUrl +
                "?UploadTypeFrom=" + UploadTypeFrom +
                "&UploadTypeTo=" + UploadTypeTo +
                "&KeyFrom=" + KeyFrom.ToString() +
                "&KeyTo=" + KeyTo.ToString();

            HttpWebRequest oRequest = (HttpWebRequest)HttpWebRequest.Create(new Uri(sCopyUrl));

            var oInfo = new SendInfo()
            {
                Request = oRequest,
                Tag = Tag
            };

            // No method is set, so this is a GET with no body; FileContent stays null, which
            // leaves the last uploaded bytes untouched.
            oRequest.BeginGetResponse(new AsyncCallback(ResponseProceed), oInfo);
        }

        public void CopyUploaded(
            PrisaRio.UploadTypes UploadType,
            Object KeyFrom,
            Object KeyTo,
            Object Tag)
        {
            CopyUploaded(UploadType, UploadType, KeyFrom, KeyTo, Tag);
        }

        public void CopyUploaded(
            PrisaRio.UploadTypes UploadTypeFrom,
            PrisaRio.UploadTypes UploadTypeTo,
            Object KeyFrom,
            Object KeyTo)
        {
            CopyUploaded(UploadTypeFrom, UploadTypeTo, KeyFrom, KeyTo, null);
        }

        public void CopyUploaded(PrisaRio.UploadTypes UploadType, Object KeyFrom, Object KeyTo)
        {
            CopyUploaded(UploadType, UploadType, KeyFrom, KeyTo, null);
        }

        /// <summary>
        /// Passed as the async state, so each callback gets the request, bytes and tag of its own
        /// call even when several run at once.
        /// </summary>
        private struct SendInfo
        {
            public HttpWebRequest Request;
            public byte[] FileContent;
            public object Tag;
        }

        /// <summary>
        /// Runs when the request stream is ready; it writes the whole body in one go and closes the
        /// stream before the response is requested.
        /// </summary>
        void RequestProceed(IAsyncResult asyncResult)
        {
            var oInfo = (SendInfo)asyncResult.AsyncState;

            HttpWebRequest oRequest = oInfo.Request;

            try
            {
                // A server that can't be reached and a null FileContent throw inside this try and
                // are reported through OnErrorRaised.
                Stream oRequestStream = oRequest.EndGetRequestStream(asyncResult);
                oRequestStream.Write(oInfo.FileContent, 0, oInfo.FileContent.Length);
                oRequestStream.Close();
            }
            catch (Exception ex)
            {
                if (this.OnErrorRaised != null)
                {

                    mSyncContext.Post(this.OnErrorRaised,
                        new CErrorRaisedEventArgs() { ex = ex });
                }

                // No response is requested after a failed write, so OnUploadCompleted never fires
                // for this upload; the request and its stream are given up.
                oRequest.Abort();
                return;
            }

            // Only reached after a complete write, so each upload asks for its response once.
            oRequest.BeginGetResponse(new AsyncCallback(ResponseProceed), oInfo);
        }

        /// <summary>
        /// Reads the reply of both upload and copy calls; a reply without a Return element still
        /// reports completion, with IsSuccess false.
        /// </summary>
        void ResponseProceed(IAsyncResult asyncResult)
        {
            var oInfo = (SendInfo)asyncResult.AsyncState;

            HttpWebRequest oRequest = oInfo.Request;

            HttpWebResponse oResponse = null;
            try
            {
                oResponse = (HttpWebResponse)oRequest.EndGetResponse(asyncResult);
                Stream oResponseStream = oResponse.GetResponseStream();

                var et = new CUploadClientEventArgs();
                et.FileContent = oInfo.FileContent;
                et.Tag = oInfo.Tag;
                et.Url = oRequest.RequestUri.AbsoluteUri;

                using (XmlReader reader = XmlReader.Create(new StreamReader(oResponseStream, true)))
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (reader.Name)
                                {
                                    // Attributes of every Return element are read, so with two of
                                    // them the later values overwrite the earlier ones; unknown
                                    // attributes are ignored.
                                    case "Return":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                case "IsSuccess":
                                                    // Only "1" counts as success; "true" or a missing
                                                    // attribute leaves IsSuccess false.
                                                    et.IsSuccess = reader.Value == "1";
                                                    break;

                                                case "ErrMsg":
                                                    et.ErrMsg = reader.Value;
                                                    break;

                                                case "Key":
                                                    et.Key = reader.Value;
                                                    break;

                                                case "FileName":
                                                    et.FileName = reader.Value;
                                                    break;

                                                case "FileUrlWithNoDomain":
                                                    et.FileUrlWithNoDomain = reader.Value;
                                                    break;

                                                default:
                                                    break;
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                                break;

                            case XmlNodeType.EndElement:
                            default:
                                break;
                        }
                    }

                    if (et.FileContent != null)
                    {
                        //CUploadClientEventArgs에는 FileContent가 저장되지만 끝난 후에 제거하기 때문에 복사해 둔다.
                        //양이 많으므로 CUploadClient에는 FileContent 참조만 추가한다.
                        _FileContentOld = et.FileContent;
                    }

                    // Posted whether or not the server reported success, so handlers must check
                    // IsSuccess; OnErrorRaised is used only for exceptions.
                    mSyncContext.Post(this.OnUploadCompleted, et);
                }
            }
            catch (Exception ex)
            {
                // An error status, a failed connection or a body that is not XML is reported
                // through OnErrorRaised, as a failed write is.
                if (this.OnErrorRaised != null)
                {
                    mSyncContext.Post(this.OnErrorRaised,
                        new CErrorRaisedEventArgs() { ex = ex });
                }
            }
            finally
            {
                // Closing the response gives its connection back; two unclosed ones leave every
                // later request to the same server waiting.
                if (oResponse != null)
                    oResponse.Close();
            }
        }

        /// <summary>
        /// 최신 파일을 반환합니다.
        /// </summary>
        /// <returns></returns>
        public byte[] FileContentOld()
        {
            // Returns the same array the upload used, or null before any upload reply has been
            // read, so changes to it show in both places.
            return _FileContentOld;
        }
    }
}
