/*
 * Returns the name of an OfficeVersion value through CEnum.GetDescriptionByValue.
 */
using System;

using JalbeZa;

namespace MsOfficeUtil
{
  public class COffice
  {
    public static string GetOfficeVersionName(OfficeVersion Version)
    {
      return CEnum.GetDescriptionByValue<OfficeVersion>(Version);
    }
  }
}
