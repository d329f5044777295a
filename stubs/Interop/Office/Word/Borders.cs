// Stand-in for Word's Borders collection: one border per side or inside line, kept once asked for.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Borders
    {
        readonly Dictionary<WdBorderType, Border> _Borders = new Dictionary<WdBorderType, Border>();

        public Border this[WdBorderType Index]
        {
            get
            {
                if (!_Borders.ContainsKey(Index))
                    _Borders[Index] = new Border();

                return _Borders[Index];
            }
        }
    }
}
