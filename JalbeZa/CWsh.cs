/*
 * Creates or updates a .lnk shortcut through the Windows Script Host shell COM object, setting its
 * target, icon, arguments and description before saving.
 */
using System;

namespace JalbeZa
{
    /// <summary>
    /// Windows Script Host의 셸 개체로 바로가기를 만든다.
    /// </summary>
    public class CWsh
    {
        public static bool CreateShortcutDetail(string FullPath, string TargetPath, string IconLocation, string Arguments, string Description, out string ErrMsg)
        {
            ErrMsg = "";
            try
            {
                IWshRuntimeLibrary.WshShell Shell = new IWshRuntimeLibrary.WshShell();
                IWshRuntimeLibrary.IWshShortcut Shortcut = (IWshRuntimeLibrary.IWshShortcut)Shell.CreateShortcut(FullPath);
                Shortcut.TargetPath = TargetPath;
                Shortcut.IconLocation = IconLocation;
                Shortcut.Arguments = Arguments;
                Shortcut.Description = Description;
                Shortcut.Save();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including COM errors, is reported through ErrMsg and a false result
                // instead of an exception; on success ErrMsg stays empty.
                ErrMsg = ex.Message;
                return false;
            }
        }
    }
}
