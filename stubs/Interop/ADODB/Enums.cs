// Stand-in for the ADO type library (ADODB): the enumerations the callers name, with ADO's values.
namespace ADODB
{
    public enum CursorTypeEnum { adOpenUnspecified = -1, adOpenStatic = 3 }

    public enum LockTypeEnum { adLockUnspecified = -1, adLockPessimistic = 2 }

    public enum SearchDirectionEnum { adSearchForward = 1 }

    public enum AffectEnum { adAffectCurrent = 1 }

    public enum PersistFormatEnum { adPersistXML = 1 }

    public enum FieldAttributeEnum { adFldUnspecified = -1, adFldIsNullable = 32 }

    /// <summary>
    /// Only some of ADO's data types are here, with ADO's values; Field.GetAdoType searches just
    /// these.
    /// </summary>
    public enum DataTypeEnum
    {
        adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7,
        adBoolean = 11, adVariant = 12, adDecimal = 14, adTinyInt = 16, adUnsignedTinyInt = 17,
        adBigInt = 20, adGUID = 72, adBinary = 128, adChar = 129, adWChar = 130, adNumeric = 131,
        adDBDate = 133, adDBTimeStamp = 135, adVarChar = 200, adLongVarChar = 201, adVarWChar = 202,
        adLongVarWChar = 203, adVarBinary = 204, adLongVarBinary = 205
    }
}
