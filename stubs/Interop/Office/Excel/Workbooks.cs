// Stand-in for Excel's Workbooks collection: the open workbooks, numbered from 1.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        readonly List<Workbook> _List = new List<Workbook>();

        public Workbook this[object Index]
        {
            get { return _List[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>
        /// A new blank workbook (the callers pass no template).
        /// </summary>
        public Workbook Add(object Template = null)
        {
            Workbook wb = new Workbook();
            _List.Add(wb);
            return wb;
        }
    }
}
