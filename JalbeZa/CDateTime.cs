/*
 * Parses fixed-format timestamps and measures the whole-unit gap between two dates.
 */
using System;
using System.Globalization;

namespace JalbeZa
{
    public class CDateTime
    {
        /// <summary>
        /// yyyyMMddHHmmss 형식의 문자열을 날짜로 바꾼다.
        /// </summary>
        public static DateTime GetDateFrom_yyyyMMddHHmmss(string Value)
        {
            // Invariant culture makes the parse independent of the machine's settings; any other
            // layout throws FormatException.
            return DateTime.ParseExact(Value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// To - From을 Interval 단위의 정수로 구한다.
        /// </summary>
        public static long DateDiff(DateInterval Interval, DateTime From, DateTime To)
        {
            TimeSpan Diff = To - From;
            switch (Interval)
            {
                case DateInterval.Day:
                    // The cast truncates toward zero: 1.9 days gives 1, and -1.9 days gives -1.
                    return (long)Diff.TotalDays;
                default:
                    // Every interval other than Day, Second included, counts whole seconds.
                    return (long)Diff.TotalSeconds;
            }
        }
    }
}
