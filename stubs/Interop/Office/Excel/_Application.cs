// Stand-in for Excel's _Application interface, through which callers set Visible.
namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        bool Visible { get; set; }
    }
}
