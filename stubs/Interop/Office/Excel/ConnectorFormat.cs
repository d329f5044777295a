// Stand-in for Excel's ConnectorFormat object: the kind of a connector and the shapes and
// connection sites its two ends are connected to.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class ConnectorFormat
    {
        internal ConnectorFormat(MsoConnectorType Type)
        {
            this.Type = Type;
        }

        public MsoConnectorType Type { get; private set; }
        public Shape BeginConnectedShape { get; private set; }
        public int BeginConnectionSite { get; private set; }
        public Shape EndConnectedShape { get; private set; }
        public int EndConnectionSite { get; private set; }

        public void BeginConnect(Shape ConnectedShape, int ConnectionSite)
        {
            BeginConnectedShape = ConnectedShape;
            BeginConnectionSite = ConnectionSite;
        }

        public void EndConnect(Shape ConnectedShape, int ConnectionSite)
        {
            EndConnectedShape = ConnectedShape;
            EndConnectionSite = ConnectionSite;
        }
    }
}
