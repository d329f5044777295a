// Stand-in for the Excel type library's alignments: a new shape's text sits at the top left.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignLeft, xlHAlignCenter }

    public enum XlVAlign { xlVAlignTop, xlVAlignCenter }
}
