using System.Diagnostics;
using System.IO;

namespace JalbeZa
{
    public class CProc
    {
        /// <summary>
        /// 셸을 거치지 않고 실행한다. 폴더 없는 이름은 프로그램 폴더에 있으면 그것을 실행한다.
        /// Wait가 true이면 끝날 때까지 기다려 종료 코드를 주고, 아니면 0을 준다.
        /// </summary>
        public static int StartExecutableWithoutShellExecute(string FullPath, string Arguments, bool Wait)
        {
            string InAppFolder = Path.Combine(CAssembly.GetFolder(), FullPath);
            if (!Path.IsPathRooted(FullPath) && File.Exists(InAppFolder))
            {
                FullPath = InAppFolder;
            }

            ProcessStartInfo psi = new ProcessStartInfo(FullPath, Arguments);
            psi.UseShellExecute = false;
            psi.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(FullPath));

            using (Process Proc = Process.Start(psi))
            {
                if (!Wait)
                    return 0;

                Proc.WaitForExit();
                return Proc.ExitCode;
            }
        }
    }
}
