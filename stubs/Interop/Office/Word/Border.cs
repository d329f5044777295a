// Stand-in for Word's Border object: its line style, width and colour.
namespace Microsoft.Office.Interop.Word
{
    public class Border
    {
        public WdLineStyle LineStyle { get; set; }
        public WdLineWidth LineWidth { get; set; }
        public WdColor Color { get; set; }
    }
}
