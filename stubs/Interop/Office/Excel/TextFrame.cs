// Stand-in for Excel's TextFrame object: a shape's text, its font and its alignment.
namespace Microsoft.Office.Interop.Excel
{
    public class TextFrame
    {
        internal string Text = "";
        internal readonly Font Font = new Font();

        public XlHAlign HorizontalAlignment { get; set; }
        public XlVAlign VerticalAlignment { get; set; }

        /// <summary>
        /// The frame's characters. The callers take them all (Start and Length missing), and the
        /// stand-in keeps one text in one font for the whole frame.
        /// </summary>
        public Characters Characters(object Start = null, object Length = null)
        {
            return new Characters(this);
        }
    }
}
