/*
 * Reads and writes per-user string settings under HKEY_CURRENT_USER\Software. It also finds the
 * highest installed HWP major version by scanning subkeys named like versions.
 */
using System;
using Microsoft.Win32;

namespace JalbeZa
{
    /// <summary>
    /// HKEY_CURRENT_USER\Software\Section 아래의 설정
    /// </summary>
    public class CRegistry
    {
        public static object GetSetting(string Section, string Key, object Default)
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\" + Section))
            {
                // A missing section key yields Default without creating it, and a missing value
                // inside an existing key also yields Default through GetValue.
                return (rk == null) ? Default : rk.GetValue(Key, Default);
            }
        }

        /// <summary>
        /// 값을 문자열로 저장한다.
        /// </summary>
        public static void SaveSetting(string Section, string Key, object Value)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\" + Section))
            {
                // Convert.ToString turns every value into a string, so GetSetting later returns a
                // string, not the original type.
                rk.SetValue(Key, Convert.ToString(Value));
            }
        }

        /// <summary>
        /// 설치된 한글 중 가장 높은 버전(HKEY_CURRENT_USER\Software\HNC\Hwp\주.부). 없으면 None
        /// </summary>
        public static HwpVersion GetHwpVersionHighest()
        {
            int Highest = 0;
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\HNC\Hwp"))
            {
                if (rk != null)
                {
                    foreach (string Name in rk.GetSubKeyNames())
                    {
                        Version Ver;
                        // Only subkeys such as "8.0" that parse as a Version and whose major
                        // number is a defined HwpVersion count. "8.0" and "9.0" give Hwp2014; no
                        // match leaves 0, which is None.
                        if (Version.TryParse(Name, out Ver) && Enum.IsDefined(typeof(HwpVersion), Ver.Major))
                        {
                            Highest = Math.Max(Highest, Ver.Major);
                        }
                    }
                }
            }

            return (HwpVersion)Highest;
        }
    }
}
