// Stand-in for ADO's Field object: one column of the current record.
using System;
using System.Data;
using System.Linq;

namespace ADODB
{
    public class Field
    {
        readonly Recordset _Recordset;
        readonly DataColumn _Column;

        internal Field(Recordset Recordset, DataColumn Column)
        {
            _Recordset = Recordset;
            _Column = Column;
        }

        public string Name
        {
            get { return _Column.ColumnName; }
        }

        public DataTypeEnum Type
        {
            get
            {
                object AdoType = _Column.ExtendedProperties["AdoType"];
                return AdoType != null ? (DataTypeEnum)Convert.ToInt32(AdoType) : GetAdoType(_Column.DataType);
            }
        }

        public object Value
        {
            get { return _Recordset.CurrentRow[_Column]; }
            set { _Recordset.CurrentRow[_Column] = value ?? DBNull.Value; }
        }

        /// <summary>
        /// Bytes of a binary value, characters of a text value.
        /// </summary>
        public int ActualSize
        {
            get
            {
                object Current = Value;
                if (Current is byte[])
                    return ((byte[])Current).Length;

                return Current == DBNull.Value ? 0 : Current.ToString().Length;
            }
        }

        public object GetChunk(int Length)
        {
            // Every call returns the value's first Length bytes, unlike ADO, where each further
            // GetChunk call on a field goes on from where the last one stopped.
            byte[] Current = Value as byte[] ?? new byte[0];
            return Current.Take(Length).ToArray();
        }

        /// <summary>
        /// The first call on a field of the current record replaces its value; later ones append.
        /// </summary>
        public void AppendChunk(object Data)
        {
            byte[] Chunk = (byte[])Data;
            if (_Recordset.ChunkAppended.Add(_Column.ColumnName))
            {
                Value = Chunk;
            }
            else
            {
                Value = ((byte[])Value).Concat(Chunk).ToArray();
            }
        }

        internal static Type GetDotNetType(DataTypeEnum Type)
        {
            switch (Type)
            {
                case DataTypeEnum.adSmallInt: return typeof(short);
                case DataTypeEnum.adInteger: return typeof(int);
                case DataTypeEnum.adBigInt: return typeof(long);
                case DataTypeEnum.adUnsignedTinyInt:
                case DataTypeEnum.adTinyInt: return typeof(byte);
                case DataTypeEnum.adSingle: return typeof(float);
                case DataTypeEnum.adDouble: return typeof(double);
                case DataTypeEnum.adCurrency:
                case DataTypeEnum.adNumeric:
                case DataTypeEnum.adDecimal: return typeof(decimal);
                case DataTypeEnum.adBoolean: return typeof(bool);
                case DataTypeEnum.adDate:
                case DataTypeEnum.adDBDate:
                case DataTypeEnum.adDBTimeStamp: return typeof(DateTime);
                case DataTypeEnum.adGUID: return typeof(Guid);
                case DataTypeEnum.adBinary:
                case DataTypeEnum.adVarBinary:
                case DataTypeEnum.adLongVarBinary: return typeof(byte[]);
                case DataTypeEnum.adVariant: return typeof(object);
            }

            return typeof(string);
        }

        static DataTypeEnum GetAdoType(Type DotNetType)
        {
            if (DotNetType == typeof(string))
                return DataTypeEnum.adVarWChar;

            foreach (DataTypeEnum AdoType in Enum.GetValues(typeof(DataTypeEnum)))
            {
                if (GetDotNetType(AdoType) == DotNetType)
                    return AdoType;
            }

            return DataTypeEnum.adVariant;
        }
    }
}
