using System.IO;
using System.Xml;

namespace JalbeZa
{
    /// <summary>
    /// 최상위 요소 아래, 이름이 설정 이름인 요소의 값을 읽는다.
    /// 예: &lt;config&gt;&lt;UpdateUrl&gt;http://...&lt;/UpdateUrl&gt;&lt;/config&gt;
    /// </summary>
    public class CXmlConfig
    {
        readonly string _FullPath;

        public CXmlConfig(string FullPath)
        {
            _FullPath = FullPath;
        }

        /// <summary>
        /// 읽을 때마다 파일을 연다. 파일, 요소가 없거나 XML이 아니면 Default를 문자열로 준다.
        /// </summary>
        public string GetSetting(string Name, object Default)
        {
            string DefaultString = (Default == null) ? null : Default.ToString();
            if (!File.Exists(_FullPath))
                return DefaultString;

            XmlDocument Doc = new XmlDocument();
            Doc.XmlResolver = null;
            try
            {
                Doc.Load(_FullPath);
            }
            catch (XmlException)
            {
                return DefaultString;
            }

            XmlNode Node = (Doc.DocumentElement == null) ? null : Doc.DocumentElement[Name];
            return (Node == null) ? DefaultString : Node.InnerText;
        }
    }
}
