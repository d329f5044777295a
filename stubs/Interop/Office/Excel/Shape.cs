// Stand-in for Excel's Shape object: a box with its text, or a connector (ConnectorFormat is null for
// a box).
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
                ConnectorFormat = new ConnectorFormat(ConnectorType.Value);

            this.Left = Left;
            this.Top = Top;
            this.Width = Width;
            this.Height = Height;
        }

        /// <summary>
        /// Shapes.Add names it "Shape N", N its place on the sheet, whereas Excel names a new shape
        /// by its kind.
        /// </summary>
        public string Name { get; set; }
        public MsoAutoShapeType? AutoShapeType { get; private set; }
        public float Left { get; private set; }
        public float Top { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public ConnectorFormat ConnectorFormat { get; private set; }

        public TextFrame TextFrame
        {
            get { return _TextFrame; }
        }

        public LineFormat Line
        {
            get { return _Line; }
        }
    }
}
