// Stand-in for ADO's Recordset coclass.
namespace ADODB
{
    public class RecordsetClass : Recordset
    {
    }
}
