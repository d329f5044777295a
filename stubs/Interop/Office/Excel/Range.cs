// Stand-in for Excel's Range object. The callers only read the number format of a new cell, which
// a Korean Excel names "G/표준" (General).
namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        public Range this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(); }
        }

        public string NumberFormatLocal
        {
            get { return "G/표준"; }
        }
    }
}
