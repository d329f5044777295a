// Stand-in for Excel's ConnectorFormat object: the kind of a connector and the shapes and
// connection sites its two ends are connected to. A connected end moves to its site, and the
// connector shape then spans its two ends.
using System;
using System.Drawing;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class ConnectorFormat
    {
        readonly Shape _Connector;
        PointF _Begin;
        PointF _End;

        internal ConnectorFormat(Shape Connector, MsoConnectorType Type)
        {
            _Connector = Connector;
            this.Type = Type;
        }

        public MsoConnectorType Type { get; private set; }
        public Shape BeginConnectedShape { get; private set; }
        public int BeginConnectionSite { get; private set; }
        public Shape EndConnectedShape { get; private set; }
        public int EndConnectionSite { get; private set; }

        public void BeginConnect(Shape ConnectedShape, int ConnectionSite)
        {
            PointF Site = ConnectedShape.GetConnectionSite(ConnectionSite);
            BeginConnectedShape = ConnectedShape;
            BeginConnectionSite = ConnectionSite;
            Place(Site.X, Site.Y, _End.X, _End.Y);
        }

        public void EndConnect(Shape ConnectedShape, int ConnectionSite)
        {
            PointF Site = ConnectedShape.GetConnectionSite(ConnectionSite);
            EndConnectedShape = ConnectedShape;
            EndConnectionSite = ConnectionSite;
            Place(_Begin.X, _Begin.Y, Site.X, Site.Y);
        }

        internal void Place(float BeginX, float BeginY, float EndX, float EndY)
        {
            _Begin = new PointF(BeginX, BeginY);
            _End = new PointF(EndX, EndY);
            _Connector.Left = Math.Min(BeginX, EndX);
            _Connector.Top = Math.Min(BeginY, EndY);
            _Connector.Width = Math.Abs(EndX - BeginX);
            _Connector.Height = Math.Abs(EndY - BeginY);
        }
    }
}
