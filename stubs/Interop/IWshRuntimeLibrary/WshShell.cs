// Stand-in for the Windows Script Host shell object (WScript.Shell) of IWshRuntimeLibrary:
// CreateShortcut hands out a shortcut that Save writes to its path.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new IWshShortcut(PathLink);
        }
    }
}
