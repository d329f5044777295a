/*
 * Enumerates check outcomes; Valid comes first, so it is 0 and the default.
 */
namespace ComhwalChecker
{
    public enum InvalidTypes
    {
        Valid,
        LowVersion,
        NoAccessibilityToVBProject,
        CommandBarsError,
        NoVBA,
        CellTypeNotMatched,
        CannotCreateApplication
    }
}
