/*
 * Holds the select and update URLs, database name and request mode, and turns SqlParameter arrays
 * into compact XML and back. GetParamXmlInString and GetSqlParam pair up only when given the same
 * IsOut flag. A Direction attribute is written only when it differs from the default that flag
 * picks. Values are written as invariant-culture text that GetValue parses by the SQL type.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace JalbeZa
{
    /// <summary>
    /// 서버의 조회 페이지와 변경 페이지로 SQL을 요청하는 클라이언트
    /// </summary>
    public class CXmlClient
    {
        public CXmlClient(string UrlSelect, string UrlUpdate, string DbName, bool IsGet)
        {
            this.UrlSelect = UrlSelect;
            this.UrlUpdate = UrlUpdate;
            this.DbName = DbName;
            this.IsGet = IsGet;
        }

        public string UrlSelect { get; private set; }
        public string UrlUpdate { get; private set; }
        public string DbName { get; private set; }
        public bool IsGet { get; private set; }

        /// <summary>
        /// 파라미터 목록을 XML 문자열로 만든다. 방향은 기본값(IsOut이면 Output, 아니면 Input)과 다를 때만 쓴다.
        /// </summary>
        public static string GetParamXmlInString(SqlParameter[] aParam, bool IsOut)
        {
            ParameterDirection DefaultDirection = IsOut ? ParameterDirection.Output : ParameterDirection.Input;
            XElement Root = new XElement("Params");
            foreach (SqlParameter Param in aParam)
            {
                XElement Elem = new XElement("Param",
                    new XAttribute("Name", Param.ParameterName),
                    new XAttribute("Type", Param.SqlDbType),
                    new XAttribute("Size", Param.Size));
                // With IsOut false, an Input parameter gets no Direction attribute, but an
                // InputOutput one gets Direction="InputOutput".
                if (Param.Direction != DefaultDirection)
                {
                    Elem.Add(new XAttribute("Direction", Param.Direction));
                }
                // Null and DBNull both produce no Value attribute, and GetSqlParam reads a missing
                // Value as DBNull.
                if (Param.Value != null && Param.Value != DBNull.Value)
                {
                    Elem.Add(new XAttribute("Value", GetValueString(Param.Value)));
                }
                Root.Add(Elem);
            }

            return Root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// GetParamXmlInString이 만든 문자열을 파라미터 목록으로 되돌린다.
        /// </summary>
        public static SqlParameter[] GetSqlParam(string ParamXml, bool IsOut)
        {
            ParameterDirection DefaultDirection = IsOut ? ParameterDirection.Output : ParameterDirection.Input;
            return XElement.Parse(ParamXml).Elements("Param").Select(Elem =>
            {
                // A missing Type attribute makes Enum.Parse throw, and a missing Size attribute
                // makes the (int) cast throw.
                SqlDbType DbType = (SqlDbType)Enum.Parse(typeof(SqlDbType), (string)Elem.Attribute("Type"));
                SqlParameter Param = new SqlParameter((string)Elem.Attribute("Name"), DbType, (int)Elem.Attribute("Size"));
                XAttribute Direction = Elem.Attribute("Direction");
                Param.Direction = (Direction == null) ? DefaultDirection : (ParameterDirection)Enum.Parse(typeof(ParameterDirection), Direction.Value);
                XAttribute Value = Elem.Attribute("Value");
                // The text is parsed as the .NET type of the SQL type, so a Money value "12.5"
                // becomes decimal 12.5.
                Param.Value = (Value == null) ? DBNull.Value : GetValue(Value.Value, CType.ConvertSqlDbTypeToDotNetType(DbType));
                return Param;
            }).ToArray();
        }

        static string GetValueString(object Value)
        {
            if (Value is byte[])
                return Convert.ToBase64String((byte[])Value);
            if (Value is DateTime)
                return ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        static object GetValue(string Text, Type ValueType)
        {
            if (ValueType == typeof(byte[]))
                return Convert.FromBase64String(Text);
            if (ValueType == typeof(Guid))
                return new Guid(Text);
            // SQL types without a mapped .NET type, such as Variant, keep the raw text.
            if (ValueType == typeof(object))
                return Text;

            return Convert.ChangeType(Text, ValueType, CultureInfo.InvariantCulture);
        }
    }
}
