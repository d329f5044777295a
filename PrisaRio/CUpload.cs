/*
 * Maps upload kinds to folders and column names through an attribute on UploadTypes members, and
 * builds storage names, URLs and disk paths for uploaded files. It also rewrites HTML so that
 * referenced images, backgrounds and param values are copied or moved into a target folder, with
 * their URLs changed to match. Stored files are named Type.Key.file, and the copy and move helpers
 * locate them by that name. Disk paths come from HttpContext.Current.Server.MapPath, so those
 * helpers work only while an ASP.NET request is being handled.
 */
namespace PrisaRio
{
    using JalbeZa;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;


    [AttributeUsage(AttributeTargets.Field)]
    public class UploadTypesAttribute : Attribute
    {
        private string _ColumnName;
        private string _Url;

        public UploadTypesAttribute(string Url, string ColumnName)
        {
            this._Url = Url;
            this._ColumnName = ColumnName;
        }

        public string ColumnName
        {
            get
            {
                return this._ColumnName;
            }
        }

        public string Url
        {
            get
            {
                return this._Url;
            }
        }

        /// <summary>
        /// Looks up the enum field by the member's name and returns its first UploadTypesAttribute;
        /// a member without the attribute makes the [0] index throw, and a value with no named
        /// member makes GetField return null.
        /// </summary>
        public static UploadTypesAttribute GetAttribute(UploadTypes Item)
        {
            FieldInfo field = Item.GetType().GetField(Item.ToString());
            UploadTypesAttribute[] customAttributes = (UploadTypesAttribute[])field.GetCustomAttributes(typeof(UploadTypesAttribute), false);
            return customAttributes[0];
        }
    }

    public class CUpload
    {
        public struct Const
        {
            public const string UploadedExtension_DotFile = ".file";
            public const string UrlDownload = "/tool/download.aspx";
            public const string UrlPopImage = "/tool/pop_image.aspx";
            public const string UrlUserFiles = "/ckfinder/userfiles/";
            public const string UrlUserFilesMp3 = "/ckfinder/userfiles/mp3/";
        }

        public static string GetFolderByUploadType(UploadTypes UploadType)
        {
            return UploadTypesAttribute.GetAttribute(UploadType).Url;
        }

        public static string GetColumnNameByUploadType(UploadTypes UploadType)
        {
            return UploadTypesAttribute.GetAttribute(UploadType).ColumnName;
        }

        public static string GetRealUploadFileName(UploadTypes UploadType, object Key)
        {
            // For example, UploadType Temp and Key 5 give "Temp.5.file".
            return UploadType + "." + Key + Const.UploadedExtension_DotFile;
        }

        public static string GetRealUploadFullUrl(UploadTypes UploadType, object Key)
        {
            return (GetFolderByUploadType(UploadType) + "/" + GetRealUploadFileName(UploadType, Key));
        }

        public static string GetRealUploadFullPath(UploadTypes UploadType, object Key)
        {
            string realUploadFullUrl = GetRealUploadFullUrl(UploadType, Key);
            // The attribute's Url is resolved against the web application, so it must be a path
            // that MapPath accepts.
            return HttpContext.Current.Server.MapPath(realUploadFullUrl);
        }

        public static string GetDownloadUrl(UploadTypes UploadType, object Key)
        {
            string TheQueryString = "UploadType=" + UploadType + "&Key=" + Key;
            return Const.UrlDownload + "?" + TheQueryString;
        }

        public static string GetHrefToPopImage(UploadTypes UploadType, object Key)
        {
            string TheQueryString = "UploadType=" + UploadType + "&Key=" + Key;
            return GetHrefToPopImage(Const.UrlPopImage + "?" + TheQueryString);
        }

        public static string GetHrefToPopImage(string FullUrl)
        {
            return ("javascript:CCommon.ShowPopImage('" + FullUrl + "');");
        }


        /// <summary>
        /// The source is looked up under the Temp upload type; File.Move throws if the destination
        /// already exists or the source is missing.
        /// </summary>
        public static void MoveTempFile(string KeySrc, UploadTypes UploadTypeDest, int KeyDest)
        {
            string fullPathSrc = GetRealUploadFullPath(UploadTypes.Temp, KeySrc);
            string fullPathDest = GetRealUploadFullPath(UploadTypeDest, KeyDest);
            File.Move(fullPathSrc, fullPathDest);
        }


        /// <summary>
        /// Runs four regex passes in turn, each feeding its rewritten HTML to the next, for img
        /// src, background attributes, background or background-image url(...) styles, and param
        /// value. In each match that qualifies, the URL is replaced by a URL under FolderDestInUrl,
        /// and the file is downloaded, copied or moved there; other matches are kept unchanged.
        /// </summary>
        public static string CopyImgSrcBackground(string Html, CopyImgSrcTypes CopyType, string FolderDestInUrl, bool UseOriginalName, bool Replace2ByteFileNameTo1)
        {
            HttpServerUtility server = HttpContext.Current.Server;

            string[] patterns = new string[] { @"<\s*img[^.]+?src\s*=\s*['\""]?(?<Url>[^>\""']*)['\""]?[^/>]*/?>", @"\s*background\s*=\s*['\""]?(?<Url>[^>\""']*)['\""]?\s*.*/?>", @"\s*background(-image)?\s*:\s*url\s*\(['\""]?(?<Url>[^)\""']*)['\""]?\).*/?>", @"<\s*param[^.]+value\s*=\s*['\""]?(?<Url>[^>\""']*)['\""]?\s*.*/?>" };
            for (int index = 0; index < patterns.Length; index++)
            {
                StringBuilder strBuilder = new StringBuilder();
                Regex regex = new Regex(patterns[index], RegexOptions.IgnoreCase);
                int posNext = 0;
                int posEnd = 0;
                for (Match match = regex.Match(Html); match.Success; match = match.NextMatch())
                {
                    // Text between the previous match and this one is copied unchanged. For
                    // example, with posNext 0 and a match at index 3 of length 4, characters 0 to
                    // 2 are appended and posNext becomes 7.
                    posEnd = match.Index - 1;
                    strBuilder.Append(Html.Substring(posNext, (posEnd - posNext) + 1));
                    posNext = match.Index + match.Length;
                    string url = match.Groups["Url"].Value;
                    string urlSrc = url;
                    string fileName = "";
                    // The last path segment is percent-decoded. When decoding changes it, the
                    // source URL also uses the decoded name so that MapPath finds the file on
                    // disk.
                    if (UseOriginalName)
                    {
                        fileName = CPath.GetFileName(url, '/');
                        string unescaped = Uri.UnescapeDataString(fileName);
                        if (fileName != unescaped)
                        {
                            urlSrc = CPath.Combine(CPath.GetFolderName(urlSrc, '/'), unescaped, '/');
                            fileName = unescaped;
                        }
                        // A name containing any character that is not one byte is replaced by a
                        // GUID that keeps the original extension.
                        if (Replace2ByteFileNameTo1 && !CTwoByte.IsAll1ByteChar(fileName))
                        {
                            string extension = Path.GetExtension(fileName);
                            fileName = Guid.NewGuid().ToString() + extension;
                        }
                    }
                    else
                    {
                        string guid = Guid.NewGuid().ToString();
                        string extension = Path.GetExtension(CPath.GetFileName(url, '/'));
                        if (string.IsNullOrEmpty(extension))
                        {
                            // A URL with no extension gets .swf from the param pattern and .png
                            // from the others; this literal must stay identical to the fourth
                            // array entry for the comparison to hold.
                            if (patterns[index] == @"<\s*param[^.]+value\s*=\s*['\""]?(?<Url>[^>\""']*)['\""]?\s*.*/?>")
                            {
                                extension = ".swf";
                            }
                            else
                            {
                                extension = ".png";
                            }
                        }
                        fileName = guid + extension;
                    }
                    string urlDest = CPath.Combine(FolderDestInUrl, fileName, '/');
                    if (CLang.InX(CopyType, new CopyImgSrcTypes[] { CopyImgSrcTypes.CopyStartsWithHttp }) && url.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string fullPathDestHttp = server.MapPath(urlDest);
                        // If the mapped destination resolves outside the target folder, for
                        // example through .. segments in the name, the match is kept as is and
                        // nothing is written.
                        if (!IsInFolder(fullPathDestHttp, server.MapPath(FolderDestInUrl)))
                        {
                            strBuilder.Append(match.Value);
                            continue;
                        }
                        strBuilder.Append(match.Value.Replace(url, urlDest));
                        using (Stream stream = CNet.GetStreamFromUrl(url))
                        {
                            byte[] data = CFile.GetByteFromStream(stream);
                            CFile.WriteByteToFile(fullPathDestHttp, data);
                        }
                    }
                    else if ((CLang.InX(CopyType, new CopyImgSrcTypes[] { CopyImgSrcTypes.MoveStartsWithUserFiles, CopyImgSrcTypes.CopyStartsWithUserFiles }) && url.StartsWith(Const.UrlUserFiles, StringComparison.CurrentCultureIgnoreCase))
                        || CLang.InX(CopyType, new CopyImgSrcTypes[] { CopyImgSrcTypes.MoveAllImgSrc, CopyImgSrcTypes.CopyAllImgSrc }))
                    {
                        string fullPathSrc = server.MapPath(urlSrc);
                        string fullPathDest = server.MapPath(urlDest);
                        bool allImgSrc = CLang.InX(CopyType, new CopyImgSrcTypes[] { CopyImgSrcTypes.MoveAllImgSrc, CopyImgSrcTypes.CopyAllImgSrc });
                        // The match is skipped when, outside the all-sources modes, the source
                        // lies outside the userfiles folder, when the destination escapes the
                        // target folder, or when source and destination are the same file.
                        if ((!allImgSrc && !IsInFolder(fullPathSrc, server.MapPath(Const.UrlUserFiles)))
                            || !IsInFolder(fullPathDest, server.MapPath(FolderDestInUrl))
                            || string.Equals(Path.GetFullPath(fullPathSrc), Path.GetFullPath(fullPathDest), StringComparison.OrdinalIgnoreCase))
                        {
                            strBuilder.Append(match.Value);
                            continue;
                        }
                        // The URL is rewritten before the file operation, and Replace changes
                        // every occurrence of the URL within the matched text.
                        strBuilder.Append(match.Value.Replace(url, urlDest));
                        try
                        {
                            // An existing destination is removed only for original names; GUID
                            // names are new on each call.
                            if (UseOriginalName && File.Exists(fullPathDest))
                            {
                                File.Delete(fullPathDest);
                            }
                            if (CLang.InX(CopyType, new CopyImgSrcTypes[] { CopyImgSrcTypes.MoveStartsWithUserFiles, CopyImgSrcTypes.MoveAllImgSrc }))
                            {
                                File.Move(fullPathSrc, fullPathDest);
                            }
                            else if (CLang.InX(CopyType, new CopyImgSrcTypes[] { CopyImgSrcTypes.CopyStartsWithUserFiles, CopyImgSrcTypes.CopyAllImgSrc }))
                            {
                                File.Copy(fullPathSrc, fullPathDest);
                            }
                        }
                        catch (Exception exception)
                        {
                            // The failure is rethrown with both paths and the mode, keeping only
                            // the inner message.
                            throw new Exception(string.Format("FullPathSrc: {0}, FullPathDest: {1}, CopyType: {2}\r\n{3}", fullPathSrc, fullPathDest, CopyType, exception.Message));
                        }
                    }
                    else
                    {
                        strBuilder.Append(match.Value);
                    }
                }
                // The remaining tail is appended only when posNext is before the end of the
                // string, so an empty remainder adds nothing.
                if (posNext + 1 <= Html.Length)
                {
                    strBuilder.Append(Html.Substring(posNext));
                }
                Html = strBuilder.ToString();
            }
            return Html;
        }

        private static bool IsInFolder(string FullPath, string FolderFullPath)
        {
            // The trailing separator is forced so that C:\a\b accepts C:\a\b\x.png but rejects
            // C:\a\bc\x.png; both paths are normalized first, so .. segments cannot slip past.
            string folder = Path.GetFullPath(FolderFullPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(FullPath).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Resolves the destination folder from the upload type's attribute before delegating.
        /// </summary>
        public static string CopyImgSrcBackground(string Html, CopyImgSrcTypes CopyType, UploadTypes Type, bool UseOriginalName, bool Replace2ByteCharTo1)
        {
            return CopyImgSrcBackground(Html, CopyType, GetFolderByUploadType(Type), UseOriginalName, Replace2ByteCharTo1);
        }

        public static string CopyImgSrcBackground(string Html, CopyImgSrcTypes CopyType, UploadTypes Type, bool UseOriginalName)
        {
            // Passes false for renaming file names that hold characters that are not one byte.
            return CopyImgSrcBackground(Html, CopyType, GetFolderByUploadType(Type), UseOriginalName, false);
        }

        public static void CopyUploaded(UploadTypes UploadType, object KeyFrom, object KeyTo)
        {
            CopyUploaded(UploadType, UploadType, KeyFrom, KeyTo);
        }

        /// <summary>
        /// Refuses to overwrite: throws when the target file exists, and File.Copy throws when the
        /// source is missing.
        /// </summary>
        public static void CopyUploaded(UploadTypes UploadTypeFrom, UploadTypes UploadTypeTo, object KeyFrom, object KeyTo)
        {
            string fullPathFrom = GetRealUploadFullPath(UploadTypeFrom, KeyFrom);
            string fullPathTo = GetRealUploadFullPath(UploadTypeTo, KeyTo);
            if (File.Exists(fullPathTo))
            {
                throw new Exception(fullPathTo + " 파일이 존재합니다.");
            }
            File.Copy(fullPathFrom, fullPathTo);
        }
    }
}
