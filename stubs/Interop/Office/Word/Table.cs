// Stand-in for Word's Table object: its borders.
namespace Microsoft.Office.Interop.Word
{
    public class Table
    {
        readonly Borders _Borders = new Borders();

        public Borders Borders
        {
            get { return _Borders; }
        }
    }
}
