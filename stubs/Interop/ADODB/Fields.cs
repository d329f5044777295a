// Stand-in for ADO's Fields collection: the columns of the recordset's table.
using System;
using System.Data;

namespace ADODB
{
    /// <summary>
    /// Exposes the recordset's DataTable columns as fields; in this stub Append ignores
    /// DefinedSize, Attrib and FieldValue, unlike ADO, which applies them.
    /// </summary>
    public class Fields
    {
        readonly Recordset _Recordset;

        internal Fields(Recordset Recordset)
        {
            _Recordset = Recordset;
        }

        public int Count
        {
            get { return _Recordset.Table.Columns.Count; }
        }

        public Field this[object Index]
        {
            get
            {
                DataColumn Column = (Index is string) ? _Recordset.Table.Columns[(string)Index] : _Recordset.Table.Columns[Convert.ToInt32(Index)];
                if (Column == null)
                    throw new IndexOutOfRangeException("Item cannot be found in the collection: " + Index);

                return new Field(_Recordset, Column);
            }
        }

        /// <summary>
        /// Adds a column to a recordset that is not open yet.
        /// </summary>
        public void Append(string Name, DataTypeEnum Type, int DefinedSize = 0, FieldAttributeEnum Attrib = FieldAttributeEnum.adFldUnspecified, object FieldValue = null)
        {
            DataColumn Column = _Recordset.Table.Columns.Add(Name, Field.GetDotNetType(Type));
            Column.AllowDBNull = true;
            Column.ExtendedProperties["AdoType"] = (int)Type;
        }
    }
}
