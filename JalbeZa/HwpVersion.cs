namespace JalbeZa
{
    /// <summary>
    /// 한글(HWP)의 버전. 값은 한글의 주 버전 번호이다.
    /// </summary>
    public enum HwpVersion
    {
        None = 0,
        Hwp2002 = 5,
        Hwp2005 = 6,
        Hwp2007 = 7,
        Hwp2010 = 8,
        Hwp2014 = 9
    }
}
