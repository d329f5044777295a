/*
 * Two static string helpers: an ordinal linear search of a string array, optionally ignoring case,
 * and a split at the first delimiter into two out values.
 */
using System;

namespace JalbeZa
{
    public class CArray
    {
        /// <summary>
        /// 배열에서 값의 위치를 찾는다. 없으면 -1
        /// </summary>
        public static int IndexOf(string[] Array, string Value, bool IgnoreCase)
        {
            StringComparison Comparison = IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (int i = 0; i < Array.Length; i++)
            {
                // The first match wins when values repeat, and a null element matches a null
                // Value.
                if (string.Equals(Array[i], Value, Comparison))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// 처음 나오는 구분자에서 둘로 나눈다. 구분자가 없으면 Rest는 빈 문자열이다.
        /// </summary>
        public static void SplitToVariable(string Value, char Delim, out string First, out string Rest)
        {
            int Pos = Value.IndexOf(Delim);
            if (Pos == -1)
            {
                First = Value;
                Rest = "";
                return;
            }

            First = Value.Substring(0, Pos);
            // For "a=b=c" with '=', First is "a" and Rest is "b=c".
            Rest = Value.Substring(Pos + 1);
        }
    }
}
