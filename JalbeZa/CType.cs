/*
 * Maps between .NET types and SqlDbType in both directions. The mapping is not a round trip:
 * several SQL types fold into one .NET type, and types outside the listed cases fall back to
 * Variant or object.
 */
using System;
using System.Data;

namespace JalbeZa
{
    public class CType
    {
        /// <summary>
        /// .NET 형식에 맞는 SqlDbType
        /// </summary>
        public static SqlDbType ConvertDotNetTypeToSqlDbType(Type DotNetType)
        {
            // Enum types report the code of their underlying type, so an int-based enum maps to
            // Int. byte[] and Guid report Object and are checked after the switch.
            switch (Type.GetTypeCode(DotNetType))
            {
                case TypeCode.Boolean: return SqlDbType.Bit;
                case TypeCode.Byte: return SqlDbType.TinyInt;
                case TypeCode.Int16: return SqlDbType.SmallInt;
                case TypeCode.Int32: return SqlDbType.Int;
                case TypeCode.Int64: return SqlDbType.BigInt;
                case TypeCode.Single: return SqlDbType.Real;
                case TypeCode.Double: return SqlDbType.Float;
                case TypeCode.Decimal: return SqlDbType.Decimal;
                case TypeCode.DateTime: return SqlDbType.DateTime;
                case TypeCode.String: return SqlDbType.NVarChar;
            }
            if (DotNetType == typeof(byte[])) return SqlDbType.VarBinary;
            if (DotNetType == typeof(Guid)) return SqlDbType.UniqueIdentifier;

            // Char, SByte, unsigned integers and nullable types such as int? match no handled case
            // and end here as Variant.
            return SqlDbType.Variant;
        }

        /// <summary>
        /// SqlDbType에 맞는 .NET 형식
        /// </summary>
        public static Type ConvertSqlDbTypeToDotNetType(SqlDbType DbType)
        {
            // Money goes to decimal, but decimal goes back to Decimal, so a Money round trip ends
            // as Decimal.
            switch (DbType)
            {
                case SqlDbType.Bit: return typeof(bool);
                case SqlDbType.TinyInt: return typeof(byte);
                case SqlDbType.SmallInt: return typeof(short);
                case SqlDbType.Int: return typeof(int);
                case SqlDbType.BigInt: return typeof(long);
                case SqlDbType.Real: return typeof(float);
                case SqlDbType.Float: return typeof(double);
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney: return typeof(decimal);
                case SqlDbType.Date:
                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                case SqlDbType.SmallDateTime: return typeof(DateTime);
                case SqlDbType.Binary:
                case SqlDbType.VarBinary:
                case SqlDbType.Image:
                // Timestamp is a row-version binary value, so it maps to byte[] like the binary
                // types.
                case SqlDbType.Timestamp: return typeof(byte[]);
                case SqlDbType.UniqueIdentifier: return typeof(Guid);
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.VarChar:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.NText:
                case SqlDbType.Xml: return typeof(string);
            }

            // Variant, Udt, Structured, Time and DateTimeOffset fall through to object.
            return typeof(object);
        }
    }
}
