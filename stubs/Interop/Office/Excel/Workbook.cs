// Stand-in for Excel's Workbook object. A new workbook has three worksheets.
namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        readonly Sheets _Worksheets = new Sheets(3);

        public Sheets Worksheets
        {
            get { return _Worksheets; }
        }
    }
}
