// Stand-in for Word's Application object, which `new Application()` starts.
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        readonly Documents _Documents = new Documents();

        public bool Visible { get; set; }

        public Documents Documents
        {
            get { return _Documents; }
        }
    }
}
