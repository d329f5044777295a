// Stand-in for the Office Core type library (Microsoft.Office.Core): the shape and connector kinds
// the callers draw with.
namespace Microsoft.Office.Core
{
    public enum MsoAutoShapeType { msoShapeFlowchartAlternateProcess }

    public enum MsoConnectorType { msoConnectorElbow }
}
