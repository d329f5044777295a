/*
 * Splits a URL at its first '?' into a fixed base and a parsed parameter collection. The indexer
 * reads and edits that collection, and PathAndQuery rebuilds the URL from both parts.
 */
using System;
using System.Collections.Specialized;
using System.Web;

namespace JalbeZa
{
    /// <summary>
    /// 주소의 쿼리 문자열을 읽고 바꾼다.
    /// </summary>
    public class CQueryString
    {
        readonly string _UrlWithoutQuery;
        readonly NameValueCollection _Query;

        public CQueryString(string Url)
        {
            int Pos = Url.IndexOf('?');
            _UrlWithoutQuery = (Pos == -1) ? Url : Url.Substring(0, Pos);
            _Query = HttpUtility.ParseQueryString((Pos == -1) ? "" : Url.Substring(Pos + 1));
        }

        public string this[string Name]
        {
            get { return _Query[Name]; }
            set { _Query[Name] = value; }
        }

        /// <summary>
        /// 바뀐 쿼리 문자열을 붙인 주소
        /// </summary>
        public string PathAndQuery
        {
            get
            {
                string Query = _Query.ToString();
                // With no parameters left, the '?' is dropped, so "a.aspx" is returned rather than
                // "a.aspx?".
                return (Query == "") ? _UrlWithoutQuery : _UrlWithoutQuery + "?" + Query;
            }
        }
    }
}
