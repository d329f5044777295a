// Stand-in for Excel's Characters object: the text of a shape's text frame and its font.
namespace Microsoft.Office.Interop.Excel
{
    public class Characters
    {
        readonly TextFrame _TextFrame;

        internal Characters(TextFrame TextFrame)
        {
            _TextFrame = TextFrame;
        }

        public string Text
        {
            get { return _TextFrame.Text; }
            set { _TextFrame.Text = value; }
        }

        public Font Font
        {
            get { return _TextFrame.Font; }
        }
    }
}
