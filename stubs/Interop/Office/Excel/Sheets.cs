// Stand-in for Excel's Sheets collection: the worksheets of a workbook, numbered from 1.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets
    {
        readonly List<Worksheet> _List = new List<Worksheet>();

        internal Sheets(int Count)
        {
            for (int i = 0; i < Count; i++)
            {
                _List.Add(new Worksheet());
            }
        }

        public Worksheet this[object Index]
        {
            get { return _List[Convert.ToInt32(Index) - 1]; }
        }
    }
}
