namespace JalbeZa
{
    /// <summary>
    /// CDateTime.DateDiff의 단위
    /// </summary>
    public enum DateInterval
    {
        Day,
        Second
    }
}
