using System;


using Microsoft.Office.Interop.Access;

using JalbeZa;

namespace MsOfficeUtil
{
  public class CAccess
  {
    /// <summary>
    /// 액세스 어플리케이션의 버전 값을 반환합니다.
    /// </summary>
    public static OfficeVersion GetVersion(Microsoft.Office.Interop.Access.Application App)
    {
      try
      {
        // Only the major part of the version string is used, so a major of 9 maps to the enum
        // member whose value is 9.
        return CEnum.GetValueByInt32<OfficeVersion>(CFindRep.GetVersionFromVersionInfo(App.Version).Major);
      }
      catch (Exception)
      {
        // When parsing or mapping fails, VBE availability decides between the two oldest versions.
        if (App.VBE == null)
          return OfficeVersion._08_97;      //VBE 컨트롤을 지원하지 않으면 97
        else
          return OfficeVersion._09_2000;    //VBE 컨트롤을 지원하면 2000
      }
    }

    /// <summary>
    /// 액세스를 저장하지 않고 닫습니다.
    /// </summary>
    public static void QuitWithoutSaving(Microsoft.Office.Interop.Access.Application App)
    {
      try
      {
        // Every error is swallowed, so a failed close or quit leaves the caller uninformed.
        App.CloseCurrentDatabase();
        App.Quit(AcQuitOption.acQuitSaveNone);
      }
      catch (Exception) { }
    }
  }
}
