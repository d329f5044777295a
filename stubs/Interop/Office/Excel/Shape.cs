// Stand-in for Excel's Shape object: a box with its text, or a connector (ConnectorFormat is null for
// a box). A box has four connection sites, counted anticlockwise from the top: 1 the middle of the
// top side, 2 of the left, 3 of the bottom, 4 of the right.
using System.Drawing;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shape
    {
        readonly TextFrame _TextFrame = new TextFrame();
        readonly LineFormat _Line = new LineFormat();

        internal Shape(MsoAutoShapeType? AutoShapeType, MsoConnectorType? ConnectorType, float Left, float Top, float Width, float Height)
        {
            this.AutoShapeType = AutoShapeType;
            if (ConnectorType.HasValue)
                ConnectorFormat = new ConnectorFormat(this, ConnectorType.Value);

            this.Left = Left;
            this.Top = Top;
            this.Width = Width;
            this.Height = Height;
        }

        public string Name { get; set; }
        public MsoAutoShapeType? AutoShapeType { get; private set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public ConnectorFormat ConnectorFormat { get; private set; }

        public TextFrame TextFrame
        {
            get { return _TextFrame; }
        }

        public LineFormat Line
        {
            get { return _Line; }
        }

        internal PointF GetConnectionSite(int Site)
        {
            PointF[] Sites = { new PointF(Left + Width / 2, Top), new PointF(Left, Top + Height / 2),
                new PointF(Left + Width / 2, Top + Height), new PointF(Left + Width, Top + Height / 2) };
            return Sites[Site - 1];
        }
    }
}
