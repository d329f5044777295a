using System.ComponentModel;

namespace MsOfficeUtil
{
  /// <summary>
  /// 오피스 버전. 값은 주 버전 번호, Description은 제품 이름의 연도입니다.
  /// </summary>
  public enum OfficeVersion
  {
    [Description("97")]
    _08_97 = 8,
    [Description("2000")]
    _09_2000 = 9,
    [Description("2002")]
    _10_2002 = 10,
    [Description("2003")]
    _11_2003 = 11,
    [Description("2007")]
    _12_2007 = 12,
    [Description("2010")]
    _14_2010 = 14
  }
}
