// Stand-in for the Windows Script Host shortcut object. Save writes the shortcut as a plain
// text file of its properties (the desktop's .lnk format is not rebuilt here).
using System.IO;

namespace IWshRuntimeLibrary
{
    public class IWshShortcut
    {
        public IWshShortcut(string FullName)
        {
            this.FullName = FullName;
        }

        public string FullName { get; private set; }
        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            File.WriteAllText(FullName, "[Shortcut]\r\nTargetPath=" + TargetPath + "\r\nArguments=" + Arguments
                + "\r\nDescription=" + Description + "\r\nIconLocation=" + IconLocation + "\r\n");
        }
    }
}
