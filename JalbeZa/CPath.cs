using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace JalbeZa
{
    public class CPath
    {
        static readonly char[] Separators = new char[] { '\\', '/' };

        /// <summary>
        /// 두 경로를 구분자 하나로 잇는다. 한쪽이 비었으면 다른 쪽을 준다.
        /// </summary>
        public static string Combine(string Path1, string Path2, char Delim)
        {
            if (string.IsNullOrEmpty(Path1)) return Path2 ?? "";
            if (string.IsNullOrEmpty(Path2)) return Path1;

            return Path1.TrimEnd(Delim) + Delim + Path2.TrimStart(Delim);
        }

        /// <summary>
        /// 빈 부분은 건너뛰고 나머지를 /로 잇는다.
        /// </summary>
        public static string CombineUrl(params string[] aPart)
        {
            string Url = "";
            foreach (string Part in aPart)
            {
                Url = Combine(Url, Part, '/');
            }

            return Url;
        }

        /// <summary>
        /// 점을 뺀 확장자
        /// </summary>
        public static string GetExtFromFileExt(string FileName)
        {
            int Pos = FileName.LastIndexOf('.');
            return (Pos == -1) ? "" : FileName.Substring(Pos + 1);
        }

        /// <summary>
        /// 마지막 \나 / 뒤의 이름
        /// </summary>
        public static string GetFileName(string FullPath)
        {
            return FullPath.Substring(FullPath.LastIndexOfAny(Separators) + 1);
        }

        public static string GetFileName(string FullPath, char Delim)
        {
            return FullPath.Substring(FullPath.LastIndexOf(Delim) + 1);
        }

        /// <summary>
        /// 마지막 \나 / 앞의 폴더. 구분자가 없으면 빈 문자열
        /// </summary>
        public static string GetFolderName(string FullPath)
        {
            int Pos = FullPath.LastIndexOfAny(Separators);
            return (Pos == -1) ? "" : FullPath.Substring(0, Pos);
        }

        public static string GetFolderName(string FullPath, char Delim)
        {
            int Pos = FullPath.LastIndexOf(Delim);
            return (Pos == -1) ? "" : FullPath.Substring(0, Pos);
        }

        /// <summary>
        /// 경로가 비어 있으면 그대로, 아니면 이름 (1), 이름 (2) 순으로 비어 있는 경로를 준다.
        /// </summary>
        public static string GetNumberedFullPath(string FullPath)
        {
            if (!File.Exists(FullPath) && !Directory.Exists(FullPath))
                return FullPath;

            string Folder = Path.GetDirectoryName(FullPath);
            string Name = Path.GetFileNameWithoutExtension(FullPath);
            string Ext = Path.GetExtension(FullPath);
            for (int i = 1; ; i++)
            {
                string Numbered = Path.Combine(Folder, Name + " (" + i + ")" + Ext);
                if (!File.Exists(Numbered) && !Directory.Exists(Numbered))
                    return Numbered;
            }
        }

        /// <summary>
        /// 주소의 scheme과 호스트(포트 포함)
        /// </summary>
        public static string GetServerUrl(string Url)
        {
            return new Uri(PrefixHttp(Url)).GetLeftPart(UriPartial.Authority);
        }

        /// <summary>
        /// TOC의 path 속성을 실제 폴더로 바꾼다. 빈 값은 메인 프로그램의 폴더이다.
        /// {MainProgramFolder}, Environment.SpecialFolder의 이름({Desktop}, {Programs} 등),
        /// %환경변수%를 바꾸며, 상대 경로는 메인 프로그램의 폴더 아래로 본다.
        /// </summary>
        public static string GetVariableReplacedFolder(string Folder, string MainProgramFolder, string FileName)
        {
            if (string.IsNullOrEmpty(Folder))
                return MainProgramFolder;

            string Replaced = Regex.Replace(Folder, @"\{(?<Name>\w+)\}", m =>
            {
                string Name = m.Groups["Name"].Value;
                Environment.SpecialFolder Special;
                if (Name == "MainProgramFolder")
                    return MainProgramFolder;
                if (Enum.TryParse(Name, true, out Special))
                    return Environment.GetFolderPath(Special);

                return m.Value;
            });
            Replaced = Environment.ExpandEnvironmentVariables(Replaced);

            if (!Path.IsPathRooted(Replaced))
            {
                Replaced = Combine(MainProgramFolder, Replaced, '\\');
            }

            return Replaced;
        }

        /// <summary>
        /// scheme이 없으면 http://를 붙인다.
        /// </summary>
        public static string PrefixHttp(string Url)
        {
            if (string.IsNullOrEmpty(Url) || Url.Contains("://"))
                return Url;

            return "http://" + Url;
        }
    }
}
