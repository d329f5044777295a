// Stand-in for the Word type library's border enumerations: the six borders of a table and the
// line style, width and colour a border takes (a new border has none, 0.5 pt, automatic colour).
namespace Microsoft.Office.Interop.Word
{
    public enum WdBorderType { wdBorderTop, wdBorderLeft, wdBorderBottom, wdBorderRight, wdBorderHorizontal, wdBorderVertical }

    public enum WdLineStyle { wdLineStyleNone, wdLineStyleSingle }

    public enum WdLineWidth { wdLineWidth050pt, wdLineWidth025pt }

    public enum WdColor { wdColorAutomatic, wdColorBlack }
}
