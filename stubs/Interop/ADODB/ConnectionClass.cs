// Stand-in for ADO's Connection coclass.
namespace ADODB
{
    public class ConnectionClass : Connection
    {
    }
}
