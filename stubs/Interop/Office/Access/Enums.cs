// Stand-in for the Access type library's quit option: quit without saving.
namespace Microsoft.Office.Interop.Access
{
    public enum AcQuitOption { acQuitSaveNone }
}
