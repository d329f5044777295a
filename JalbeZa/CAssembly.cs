/*
 * Finds the folder and bare file name of the running program or of a given assembly, using the
 * base directory or the assembly's Location.
 */
using System;
using System.IO;
using System.Reflection;

namespace JalbeZa
{
    public class CAssembly
    {
        /// <summary>
        /// 실행 중인 프로그램의 폴더
        /// </summary>
        public static string GetFolder()
        {
            // BaseDirectory normally ends in a separator; trimming it lets callers add their own,
            // e.g. "C:\App\" becomes "C:\App".
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// 어셈블리 파일이 있는 폴더
        /// </summary>
        public static string GetFolder(Assembly Asm)
        {
            return Path.GetDirectoryName(Asm.Location);
        }

        public static string GetFileNameWithoutExtension(Assembly Asm)
        {
            return Path.GetFileNameWithoutExtension(Asm.Location);
        }
    }
}
