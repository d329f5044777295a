using System;
using System.Text.RegularExpressions;

namespace JalbeZa
{
    public class CFindRep
    {
        /// <summary>
        /// "a.b.c.d" 형식의 버전이나 IPv4 주소를 순서를 비교할 수 있는 수로 바꾼다.
        /// 각 부분은 0에서 99999까지이며, 숫자가 아닌 부분은 0이다.
        /// </summary>
        public static long GetNumberFromVersionInfo(string VersionInfo)
        {
            string[] aPart = (VersionInfo ?? "").Trim().Split('.');
            long Number = 0;
            for (int i = 0; i < 4; i++)
            {
                int Part = 0;
                if (i < aPart.Length)
                {
                    int.TryParse(aPart[i], out Part);
                }
                Number = Number * 100000 + Part;
            }

            return Number;
        }

        /// <summary>
        /// 긴 문자열 안에 처음 나오는 a.b.c.d를 GetNumberFromVersionInfo로 바꾼다. 없으면 0
        /// </summary>
        public static long GetNumberFromVersionString(string Value)
        {
            Match m = Regex.Match(Value ?? "", @"\d+\.\d+\.\d+\.\d+");
            return m.Success ? GetNumberFromVersionInfo(m.Value) : 0;
        }

        public static Version GetVersionFromVersionInfo(string VersionInfo)
        {
            return new Version(VersionInfo);
        }

        /// <summary>
        /// 정수로 바꿀 수 없으면 Default
        /// </summary>
        public static int IfNotNumberThen(object Value, int Default)
        {
            int Number;
            if (Value != null && int.TryParse(Value.ToString().Trim(), out Number))
                return Number;

            return Default;
        }

        public static int IfNotNumberThen0(object Value)
        {
            return IfNotNumberThen(Value, 0);
        }

        public static string IfNullOrEmptyThen(string Value, string Default)
        {
            return string.IsNullOrEmpty(Value) ? Default : Value;
        }

        public static string IfTrueThen1FalseThen0(bool Value)
        {
            return Value ? "1" : "0";
        }

        /// <summary>
        /// 공백 문자를 모두 없앤다.
        /// </summary>
        public static string RemoveWhiteSpace(string Value)
        {
            return Regex.Replace(Value ?? "", @"\s", "");
        }

        /// <summary>
        /// 앞에 붙은 ToTrim을 없앤다(반복해서 붙은 것까지).
        /// </summary>
        public static string TrimStartSpecific(string Value, string ToTrim, StringComparison Comparison)
        {
            while (!string.IsNullOrEmpty(ToTrim) && Value.StartsWith(ToTrim, Comparison))
            {
                Value = Value.Substring(ToTrim.Length);
            }

            return Value;
        }
    }
}
