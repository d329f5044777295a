using System;

namespace JalbeZa
{
    public static class CStringExtension
    {
        /// <summary>
        /// 목록에 같은 문자열이 있으면 true
        /// </summary>
        public static bool In(this string Value, string[] List)
        {
            return Array.IndexOf(List, Value) != -1;
        }
    }
}
