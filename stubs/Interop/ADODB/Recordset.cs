// Stand-in for ADO's Recordset object. It opens a table of a Connection, a recordset persisted by
// Save, or, with no source, the fields appended to it; Update writes a table back to its database
// file.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

namespace ADODB
{
    public class Recordset
    {
        internal DataTable Table = new DataTable("Recordset");
        internal HashSet<string> ChunkAppended = new HashSet<string>();
        Connection _Connection;
        int _Position;

        public Fields Fields
        {
            get { return new Fields(this); }
        }

        public bool EOF
        {
            get { return _Position >= Table.Rows.Count; }
        }

        internal DataRow CurrentRow
        {
            get
            {
                if (EOF)
                    throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");

                return Table.Rows[_Position];
            }
        }

        public void Open(object Source = null, object ActiveConnection = null, CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified,
            LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, int Options = -1)
        {
            _Connection = ActiveConnection as Connection;
            string Name = Source as string;
            if (_Connection != null)
            {
                // Source is taken only as a table name, so SQL text, which ADO runs as a query,
                // throws here.
                Table = _Connection.Database.Tables[Name];
                if (Table == null)
                    throw new Exception("The Microsoft Jet database engine cannot find the input table or query '" + Name + "'.");
            }
            else if (Name != null)
            {
                DataSet Persisted = new DataSet();
                Persisted.ReadXml(Name, XmlReadMode.ReadSchema);
                Table = Persisted.Tables[0];
            }
            else if (Table.Columns.Count == 0)
            {
                throw new Exception("Operation is not allowed on an object referencing a closed or invalid connection.");
            }
            MoveTo(0);
        }

        void MoveTo(int Position)
        {
            _Position = Position;
            ChunkAppended.Clear();
        }

        public void AddNew(object FieldList = null, object Values = null)
        {
            // FieldList and Values are ignored, unlike ADO's AddNew, which fills the new record
            // from them.
            Table.Rows.Add(Table.NewRow());
            MoveTo(Table.Rows.Count - 1);
        }

        public void Update(object Fields = null, object Values = null)
        {
            Table.AcceptChanges();
            if (_Connection != null)
            {
                _Connection.Save();
            }
        }

        public void Delete(AffectEnum AffectRecords = AffectEnum.adAffectCurrent)
        {
            CurrentRow.Delete();
            Update();
        }

        /// <summary>
        /// Finds the next record, from the current one on, where "Column = 'value'" holds.
        /// </summary>
        public void Find(string Criteria, int SkipRecords = 0, SearchDirectionEnum SearchDirection = SearchDirectionEnum.adSearchForward, object Start = null)
        {
            // Only Name = 'text' criteria pass, with '' for a quote, compared as strings; ADO's
            // other operators such as > or LIKE throw here, and Start and SearchDirection are
            // ignored.
            Match m = Regex.Match(Criteria, @"^\s*\[?(?<Name>\w+)\]?\s*=\s*'(?<Value>(?:[^']|'')*)'\s*$");
            if (!m.Success)
                throw new ArgumentException("Arguments are of the wrong type, are out of acceptable range, or are in conflict with one another.");

            string Name = m.Groups["Name"].Value;
            string Value = m.Groups["Value"].Value.Replace("''", "'");
            int Position = _Position + SkipRecords;
            while (Position < Table.Rows.Count && Convert.ToString(Table.Rows[Position][Name]) != Value)
            {
                Position++;
            }
            MoveTo(Position);
        }

        /// <summary>
        /// Persists the recordset as XML with its schema, such that Open reads it back.
        /// </summary>
        public void Save(string Destination, PersistFormatEnum PersistFormat)
        {
            if (File.Exists(Destination))
                throw new IOException("File already exists.");

            Table.WriteXml(Destination, XmlWriteMode.WriteSchema);
        }

        public void Close()
        {
            _Connection = null;
        }
    }
}
