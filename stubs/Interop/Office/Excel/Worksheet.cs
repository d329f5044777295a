// Stand-in for Excel's Worksheet object: its cells and the shapes drawn on it.
namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        readonly Shapes _Shapes = new Shapes();
        readonly Range _Cells = new Range();

        public Shapes Shapes
        {
            get { return _Shapes; }
        }

        public Range Cells
        {
            get { return _Cells; }
        }
    }
}
