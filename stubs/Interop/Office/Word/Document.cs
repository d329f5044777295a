// Stand-in for Word's Document object: an open file and whether it is open read-only.
namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        internal Document(string FullName, bool ReadOnly)
        {
            this.FullName = FullName;
            this.ReadOnly = ReadOnly;
        }

        public string FullName { get; private set; }
        public bool ReadOnly { get; private set; }
    }
}
