// Stand-in for the Visual Basic Editor object (VBE) that Office applications from 2000 on hand out.
// The callers only check that it can be had.
namespace Microsoft.Vbe.Interop
{
    public class VBE
    {
    }
}
