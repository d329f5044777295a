// Stand-in for Excel's Range object: a cell and the number format set on it.
namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        public Range this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(); }
        }

        public string NumberFormatLocal { get; set; }
    }
}
