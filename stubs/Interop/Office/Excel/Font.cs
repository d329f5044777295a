// Stand-in for Excel's Font object: the name and the size in points of a text's font.
namespace Microsoft.Office.Interop.Excel
{
    public class Font
    {
        public string Name { get; set; }
        public double Size { get; set; }
    }
}
