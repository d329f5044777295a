// Stand-in for Excel's Application object, which `new Application()` starts. Every started one is
// kept in Running, as Office's running object table keeps a started application, so a caller can
// reach the Excel a method started and read back what was drawn in it.
using Interop.Office;
using Microsoft.Vbe.Interop;

namespace Microsoft.Office.Interop.Excel
{
    public class Application : _Application
    {
        static readonly RunningObjectTable<Application> _Running = new RunningObjectTable<Application>();
        readonly Workbooks _Workbooks = new Workbooks();
        readonly VBE _VBE = new VBE();

        public Application()
        {
            _Running.Add(this);
        }

        /// <summary>
        /// The started applications, the first started first.
        /// </summary>
        public static Application[] Running
        {
            get { return _Running.ToArray(); }
        }

        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get { return _Workbooks; }
        }

        public VBE VBE
        {
            get { return _VBE; }
        }
    }
}
