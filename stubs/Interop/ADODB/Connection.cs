// Stand-in for ADO's Connection object with the Jet provider. A database here is a plain file of
// its own: a DataSet written as XML with its schema, one DataTable per Jet table.
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace ADODB
{
    public class Connection
    {
        internal DataSet Database;
        internal string DataSource;

        /// <summary>
        /// Reads the database file named by the connection string's Data Source.
        /// </summary>
        public void Open(string ConnectionString = "", string UserID = "", string Password = "", int Options = -1)
        {
            DbConnectionStringBuilder Builder = new DbConnectionStringBuilder();
            Builder.ConnectionString = ConnectionString;
            object Source;
            if (!Builder.TryGetValue("Data Source", out Source) || !File.Exists((string)Source))
                throw new Exception("Could not find file '" + Source + "'.");

            DataSource = (string)Source;
            Database = new DataSet();
            Database.ReadXml(DataSource, XmlReadMode.ReadSchema);
        }

        internal void Save()
        {
            Database.WriteXml(DataSource, XmlWriteMode.WriteSchema);
        }

        public void Close()
        {
            Database = null;
        }
    }
}
