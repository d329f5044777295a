using System.Data;

namespace JalbeZa
{
    public class CDataTable
    {
        /// <summary>
        /// WriteXml(..., XmlWriteMode.WriteSchema)로 저장한 DataTable을 다시 읽는다.
        /// </summary>
        public static DataTable ReadXml(string FullPath)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(FullPath, XmlReadMode.ReadSchema);
            return ds.Tables[0];
        }
    }
}
