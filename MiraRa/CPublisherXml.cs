/*
 * Reads publisher settings from Publisher.xml in the executable's folder, one read per property
 * access through GetValue. Nothing is cached here, because each get builds a new CXmlConfig.
 * Numeric properties default to 0 and go through CFindRep.IfNotNumberThen0, and string ones
 * default to empty.
 */
using System.IO;
using System.Windows.Forms;

using JalbeZa;

namespace MiraRa
{
    public class CPublisherXml
    {
        public static int SiteKind
        {
            get
            {
                return CFindRep.IfNotNumberThen0(GetValue("SiteKind", 0));
            }
        }

        public static PrisaRio.ComhwalWpSeriesKind Series
        {
            get
            {
                // Any number is cast to the enum, including one that names no member.
                return (PrisaRio.ComhwalWpSeriesKind)CFindRep.IfNotNumberThen0(GetValue("SeriesSeq", 0));
            }
        }

        public static int Year
        {
            get
            {
                return CFindRep.IfNotNumberThen0(GetValue("Year", 0));
            }
        }

        public static int Grade
        {
            get
            {
                return CFindRep.IfNotNumberThen0(GetValue("Grade", 0));
            }
        }

        public static bool EnableObjection
        {
            get
            {
                // Only the exact text "1" gives true; "true" or "yes" give false, as does the
                // default.
                return GetValue("EnableObjection", "0") == "1";
            }
        }

        public static string HomeUrl
        {
            get
            {
                return GetValue("HomeUrl", "");
            }
        }

        public static string ObjectionUrl
        {
            get
            {
                return GetValue("ObjectionUrl", "");
            }
        }

        public static string QuestionUrl
        {
            get
            {
                return GetValue("QuestionUrl", "");
            }
        }

        public static string RemoteUrlSelect
        {
            get
            {
                return GetValue("RemoteUrlSelect", "");
            }
        }

        public static string RemoteUrlUpdate
        {
            get
            {
                return GetValue("RemoteUrlUpdate", "");
            }
        }

        public static string Title
        {
            get
            {
                return GetValue("Title", "");
            }
        }

        private static string GetValue(string Name, object DefaultValue)
        {
            // The path follows the executable, not the working directory, so launching from
            // another folder still finds the file.
            string sPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Publisher.xml");
            CXmlConfig oXmlConfig = new CXmlConfig(sPath);

            return oXmlConfig.GetSetting(Name, DefaultValue);
        }
    }
}
