// Stand-in for Access's Application object. Version and VBE are what the installed Access reports
// (Access 97 has no VBE); with no installation here, they are set (a new one reports Access 2010).
// Every started one is kept in Running, as Office's running object table keeps a started
// application, until it quits.
using System.IO;
using Interop.Office;
using Microsoft.Vbe.Interop;

namespace Microsoft.Office.Interop.Access
{
    public class Application
    {
        static readonly RunningObjectTable<Application> _Running = new RunningObjectTable<Application>();

        public Application()
        {
            Version = "14.0";
            VBE = new VBE();
            _Running.Add(this);
        }

        /// <summary>
        /// The started applications that have not quit, the first started first.
        /// </summary>
        public static Application[] Running
        {
            get { return _Running.ToArray(); }
        }

        public string Version { get; set; }
        public VBE VBE { get; set; }

        /// <summary>
        /// The open database; null when none is open.
        /// </summary>
        public CurrentProject CurrentProject { get; private set; }

        public void OpenCurrentDatabase(string FilePath)
        {
            if (!File.Exists(FilePath))
                throw new FileNotFoundException("Could not find file '" + FilePath + "'.", FilePath);

            CurrentProject = new CurrentProject(FilePath);
        }

        public void CloseCurrentDatabase()
        {
            CurrentProject = null;
        }

        /// <summary>
        /// Closes the database and ends the application (the stand-in keeps no unsaved changes).
        /// </summary>
        public void Quit(AcQuitOption Option)
        {
            CloseCurrentDatabase();
            _Running.Remove(this);
        }
    }
}
