/*
 * Builds paths to two configuration files and a per-series cache database, all rooted at the
 * folder that JalbeZa.CAssembly.GetFolder returns for the executing assembly. The folder and
 * series number are fixed at construction, and each property recombines them on every read.
 */
using System.IO;
using System.Reflection;

namespace ComhwalChecker
{
    public class CConfig
    {
        string _AppFolder;
        int _SeriesSeq;
        public CConfig(int SeriesSeq)
        {

            _AppFolder = JalbeZa.CAssembly.GetFolder(System.Reflection.Assembly.GetExecutingAssembly());
            _SeriesSeq = SeriesSeq;
        }
        public string ConfigFullPath
        {
            get
            {
                return Path.Combine(_AppFolder, "Config.xml");
            }
        }
        public string ConfigTesterFullPath
        {
            get
            {
                return Path.Combine(_AppFolder, "ConfigTester.xml");
            }
        }

        public string CacheMdbFullPath
        {
            get
            {
                // For example, SeriesSeq 3 gives the folder, then Caches, then 3, then Cache.mdb.
                return System.IO.Path.Combine(_AppFolder, "Caches", _SeriesSeq.ToString(), "Cache.mdb");
            }
        }
    }
}
