// Stand-in for Excel's LineFormat object: the weight in points of a shape's line.
namespace Microsoft.Office.Interop.Excel
{
    public class LineFormat
    {
        public float Weight { get; set; }
    }
}
