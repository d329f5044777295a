/*
 * Converts between SqlDbType and ADODB.DataTypeEnum in both directions and saves a binary ADO
 * field to disk. The two switches are not exact inverses, so a type converted one way and back can
 * change. Values that neither switch lists fall through to a wide-character string default on each
 * side.
 */
using System.Data;
using System.IO;

namespace JalbeZa
{
    public class CAdo
    {
        /// <summary>
        /// SqlDbType에 맞는 ADO 형식
        /// </summary>
        public static ADODB.DataTypeEnum ConvertSqlDbTypeToAdoType(SqlDbType DbType)
        {
            // Several SQL types share one ADO type here, so this mapping cannot be undone exactly.
            switch (DbType)
            {
                case SqlDbType.Bit: return ADODB.DataTypeEnum.adBoolean;
                case SqlDbType.TinyInt: return ADODB.DataTypeEnum.adUnsignedTinyInt;
                case SqlDbType.SmallInt: return ADODB.DataTypeEnum.adSmallInt;
                case SqlDbType.Int: return ADODB.DataTypeEnum.adInteger;
                case SqlDbType.BigInt: return ADODB.DataTypeEnum.adBigInt;
                case SqlDbType.Real: return ADODB.DataTypeEnum.adSingle;
                case SqlDbType.Float: return ADODB.DataTypeEnum.adDouble;
                // adCurrency maps back only to Money, so SmallMoney comes back as Money after a
                // round trip.
                case SqlDbType.Money:
                case SqlDbType.SmallMoney: return ADODB.DataTypeEnum.adCurrency;
                case SqlDbType.Decimal: return ADODB.DataTypeEnum.adNumeric;
                case SqlDbType.Date:
                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                // adDBTimeStamp maps back to DateTime, so Date, DateTime2 and SmallDateTime come
                // back as DateTime.
                case SqlDbType.SmallDateTime: return ADODB.DataTypeEnum.adDBTimeStamp;
                case SqlDbType.UniqueIdentifier: return ADODB.DataTypeEnum.adGUID;
                case SqlDbType.Binary: return ADODB.DataTypeEnum.adBinary;
                case SqlDbType.VarBinary:
                case SqlDbType.Image:
                // The reverse method turns adVarBinary into VarBinary, so Image and Timestamp do
                // not survive a round trip.
                case SqlDbType.Timestamp: return ADODB.DataTypeEnum.adVarBinary;
                case SqlDbType.Char: return ADODB.DataTypeEnum.adChar;
                case SqlDbType.NChar: return ADODB.DataTypeEnum.adWChar;
                case SqlDbType.VarChar: return ADODB.DataTypeEnum.adVarChar;
                case SqlDbType.Text: return ADODB.DataTypeEnum.adLongVarChar;
                case SqlDbType.NText: return ADODB.DataTypeEnum.adLongVarWChar;
                case SqlDbType.Variant: return ADODB.DataTypeEnum.adVariant;
            }

            // Any type not listed, including NVarChar, Xml and Time, becomes adVarWChar; the
            // reverse method sends adVarWChar to its own NVarChar default, so NVarChar survives a
            // round trip.
            return ADODB.DataTypeEnum.adVarWChar;
        }

        /// <summary>
        /// ADO 형식에 맞는 SqlDbType
        /// </summary>
        public static SqlDbType ConvertAdoTypeToSqlDbType(ADODB.DataTypeEnum AdoType)
        {
            switch (AdoType)
            {
                case ADODB.DataTypeEnum.adBoolean: return SqlDbType.Bit;
                // Signed and unsigned tiny ints both land on TinyInt.
                case ADODB.DataTypeEnum.adTinyInt:
                case ADODB.DataTypeEnum.adUnsignedTinyInt: return SqlDbType.TinyInt;
                case ADODB.DataTypeEnum.adSmallInt: return SqlDbType.SmallInt;
                case ADODB.DataTypeEnum.adInteger: return SqlDbType.Int;
                case ADODB.DataTypeEnum.adBigInt: return SqlDbType.BigInt;
                case ADODB.DataTypeEnum.adSingle: return SqlDbType.Real;
                case ADODB.DataTypeEnum.adDouble: return SqlDbType.Float;
                case ADODB.DataTypeEnum.adCurrency: return SqlDbType.Money;
                case ADODB.DataTypeEnum.adDecimal:
                case ADODB.DataTypeEnum.adNumeric: return SqlDbType.Decimal;
                case ADODB.DataTypeEnum.adDate:
                case ADODB.DataTypeEnum.adDBDate:
                // adDate and adDBDate are accepted here, though the forward mapping never produces
                // them.
                case ADODB.DataTypeEnum.adDBTimeStamp: return SqlDbType.DateTime;
                case ADODB.DataTypeEnum.adGUID: return SqlDbType.UniqueIdentifier;
                case ADODB.DataTypeEnum.adBinary: return SqlDbType.Binary;
                case ADODB.DataTypeEnum.adVarBinary:
                case ADODB.DataTypeEnum.adLongVarBinary: return SqlDbType.VarBinary;
                case ADODB.DataTypeEnum.adChar: return SqlDbType.Char;
                case ADODB.DataTypeEnum.adWChar: return SqlDbType.NChar;
                case ADODB.DataTypeEnum.adVarChar: return SqlDbType.VarChar;
                case ADODB.DataTypeEnum.adLongVarChar: return SqlDbType.Text;
                case ADODB.DataTypeEnum.adLongVarWChar: return SqlDbType.NText;
                case ADODB.DataTypeEnum.adVariant: return SqlDbType.Variant;
            }

            // Unlisted ADO types, such as adVarWChar, become NVarChar.
            return SqlDbType.NVarChar;
        }

        /// <summary>
        /// 필드에 든 바이너리 값을 파일로 저장한다.
        /// </summary>
        public static void GetFileFromField(ADODB.Field Field, string FullPath)
        {
            // ActualSize is the field's length in bytes, so one GetChunk call reads the whole
            // value; the cast expects the chunk to be a byte array.
            byte[] Data = (byte[])Field.GetChunk(Field.ActualSize);
            // Any existing file at FullPath is overwritten.
            File.WriteAllBytes(FullPath, Data);
        }
    }
}
