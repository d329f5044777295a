/*
 * Registers or unregisters a COM component by running regsvr32 silently (/s) with the path in
 * quotes. It waits for regsvr32 to exit and throws if the exit code is not zero.
 */
using System;

namespace JalbeZa
{
    /// <summary>
    /// regsvr32로 COM 구성 요소를 등록하거나 해제한다.
    /// </summary>
    public class CRegComponent
    {
        public static void Register(string FullPath)
        {
            Run("/s \"" + FullPath + "\"");
        }

        public static void Unregister(string FullPath)
        {
            Run("/u /s \"" + FullPath + "\"");
        }

        static void Run(string Arguments)
        {
            int ExitCode = CProc.StartExecutableWithoutShellExecute("regsvr32.exe", Arguments, true);
            if (ExitCode != 0)
                throw new Exception("regsvr32 " + Arguments + " 실행 결과: " + ExitCode);
        }
    }
}
