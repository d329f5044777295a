/*
 * Provides static helpers for files, folders, bytes and machine identity, plus instance methods
 * that copy bytes between streams. Every instance copy goes through Transfer, which reads an exact
 * byte count in chunks and raises DownloadProgress after each chunk. Handlers therefore see
 * running totals for file copies, downloads and string reads alike.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace JalbeZa
{
    /// <summary>
    /// 파일과 스트림 처리. 인스턴스 메소드는 바이트가 옮겨질 때마다 DownloadProgress를 발생시킨다.
    /// </summary>
    public class CFile
    {
        /// <summary>
        /// Upper bound of bytes moved per Read call in Transfer.
        /// </summary>
        const int BufferSize = 8192;

        /// <summary>
        /// Raised only from Transfer, once per chunk and on the calling thread.
        /// </summary>
        public event EventHandler<CDownloadProgressChangedEventArgs> DownloadProgress;

        #region 정적 메소드

        /// <summary>
        /// 파일 끝에 한 줄을 덧붙인다.
        /// </summary>
        public static void AppendTextToFile(string FullPath, string Text)
        {
            // Each call adds a CRLF, so repeated calls produce one line per Text.
            File.AppendAllText(FullPath, Text + "\r\n", Encoding.UTF8);
        }

        public static byte[] Combine(byte[] First, byte[] Second)
        {
            // The result holds First then Second, e.g. 3 bytes plus 2 bytes gives 5, with Second
            // starting at offset 3.
            byte[] Result = new byte[First.Length + Second.Length];
            Buffer.BlockCopy(First, 0, Result, 0, First.Length);
            Buffer.BlockCopy(Second, 0, Result, First.Length, Second.Length);
            return Result;
        }

        /// <summary>
        /// 폴더 안의 파일과 하위 폴더를 모두 지운다.
        /// </summary>
        public static void EmptyFolder(string Folder)
        {
            DirectoryInfo di = new DirectoryInfo(Folder);
            foreach (FileInfo fi in di.GetFiles())
            {
                // A read-only file would make Delete throw, so its attributes are reset first.
                fi.Attributes = FileAttributes.Normal;
                fi.Delete();
            }
            foreach (DirectoryInfo diSub in di.GetDirectories())
            {
                // Deleting recursively removes each subfolder with all its contents.
                diSub.Delete(true);
            }
        }

        public static FileInfo[] FindFiles(string Folder, string Pattern, bool IncludeSubFolders)
        {
            return new DirectoryInfo(Folder).GetFiles(Pattern, IncludeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }

        public static byte[] GetByteFromFile(string FullPath)
        {
            return File.ReadAllBytes(FullPath);
        }

        /// <summary>
        /// 스트림 끝까지 읽는다.
        /// </summary>
        public static byte[] GetByteFromStream(Stream Strm)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // CopyTo keeps reading until Read returns 0, which for a network stream means the
                // peer has finished sending.
                Strm.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 이전 방식: 상대가 보내기를 마칠 때까지 읽는다.
        /// </summary>
        public static byte[] GetByteFromStream2(NetworkStream Strm)
        {
            // This takes the same path as GetByteFromStream, so it blocks until the other side
            // stops sending.
            return GetByteFromStream(Strm);
        }

        public static byte[] GetByteFromString(string Value)
        {
            return Encoding.UTF8.GetBytes(Value);
        }

        public static string GetStringFromByte(byte[] Value)
        {
            return Encoding.UTF8.GetString(Value);
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        static extern bool GetVolumeInformation(string RootPathName, StringBuilder VolumeNameBuffer, int VolumeNameSize,
            out uint VolumeSerialNumber, out uint MaximumComponentLength, out uint FileSystemFlags, StringBuilder FileSystemNameBuffer, int FileSystemNameSize);

        /// <summary>
        /// 시스템 드라이브의 볼륨 일련번호(16진수). Windows가 아니면 /etc/machine-id의 앞 8자리,
        /// 그것도 없으면 컴퓨터 이름을 쓴다.
        /// </summary>
        public static string GetSystemHardDiskVolumeSerial()
        {
            // If this is not Windows, or the call fails, control falls through to the machine-id
            // and machine-name fallbacks.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                uint Serial, MaxLength, Flags;
                string Root = Path.GetPathRoot(Environment.SystemDirectory);
                // Only the serial is wanted, so the name buffers are passed as null with size 0.
                if (GetVolumeInformation(Root, null, 0, out Serial, out MaxLength, out Flags, null, 0))
                    return Serial.ToString("X8");
            }

            const string MachineIdPath = "/etc/machine-id";
            string MachineId = File.Exists(MachineIdPath) ? File.ReadAllText(MachineIdPath).Trim() : "";
            // If the id has fewer than 8 characters or is absent, the computer name is returned
            // instead.
            return MachineId.Length >= 8 ? MachineId.Substring(0, 8).ToUpper() : Environment.MachineName;
        }

        /// <summary>
        /// 임시 폴더 안의 새 파일 이름. 파일은 만들지 않는다.
        /// </summary>
        public static string GetTempFileName()
        {
            // A GUID in N format is 32 hex digits without hyphens, which makes a clash with an
            // existing name unlikely.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tmp");
        }

        /// <summary>
        /// %windir%가 가리키는 폴더
        /// </summary>
        public static string GetWindowsFolder()
        {
            return Environment.GetEnvironmentVariable("windir");
        }

        public static void WaitForFileCreation(string FullPath)
        {
            WaitForFileCreation(FullPath, 30);
        }

        /// <summary>
        /// 파일이 생길 때까지 최대 Seconds초 기다린다.
        /// </summary>
        public static void WaitForFileCreation(string FullPath, int Seconds)
        {
            // The deadline is fixed once, so the total wait stays close to Seconds whatever the
            // polling does.
            DateTime Until = DateTime.Now.AddSeconds(Seconds);
            while (!File.Exists(FullPath) && DateTime.Now < Until)
            {
                // Polls every 100 ms; on timeout the method returns without error, so callers must
                // check for the file themselves.
                Thread.Sleep(100);
            }
        }

        public static void WriteByteToFile(string FullPath, byte[] Data)
        {
            File.WriteAllBytes(FullPath, Data);
        }

        public static void WriteStreamFromByte(byte[] Data, Stream Strm)
        {
            Strm.Write(Data, 0, Data.Length);
            // Flush pushes buffered bytes out before the caller goes on.
            Strm.Flush();
        }

        #endregion

        #region 인스턴스 메소드

        /// <summary>
        /// From에서 Size 바이트를 읽어 To의 각 스트림에 쓴다. Size보다 먼저 스트림이 끝나면 예외
        /// </summary>
        void Transfer(Stream From, IEnumerable<Stream> To, long Size, string FullPath)
        {
            // One buffer is reused for every chunk and every target stream.
            byte[] Buffer = new byte[BufferSize];
            long Done = 0;
            while (Done < Size)
            {
                // Min stops reads beyond Size: for Size 20000 the reads ask for 8192, 8192 and
                // then 3616 bytes. The int cast is in range because the value never exceeds 8192.
                int Read = From.Read(Buffer, 0, (int)Math.Min(Buffer.Length, Size - Done));
                // A zero read means the source ended early, and the message reports how far it
                // got.
                if (Read <= 0)
                    throw new EndOfStreamException(string.Format("{0} 바이트 중 {1} 바이트만 받았습니다.", Size, Done));

                foreach (Stream StrmTo in To)
                {
                    // Each target gets the same chunk in turn, so one read can fill both a file
                    // and a network stream.
                    StrmTo.Write(Buffer, 0, Read);
                }
                Done += Read;

                // Done is cumulative, so handlers get running totals; with Size 0 the loop never
                // runs and no event is raised.
                if (DownloadProgress != null)
                    DownloadProgress(this, new CDownloadProgressChangedEventArgs(FullPath, Done, Size));
            }
        }

        /// <summary>
        /// 스트림에서 ByteSize 바이트를 읽어 UTF-8 문자열로 바꾼다.
        /// </summary>
        public string GetStringFromStream(Stream Strm, long ByteSize)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Transfer(Strm, new[] { ms }, ByteSize, "");
                // Decoding happens only after all bytes are collected, so a multi-byte character
                // split across chunks still decodes correctly.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public void WriteStreamFromFile(IEnumerable<Stream> aStrmTo, FileInfo fi)
        {
            using (FileStream fs = fi.OpenRead())
            {
                // The file's length sets how many bytes are sent, and its full name is passed
                // along for progress reports.
                Transfer(fs, aStrmTo, fi.Length, fi.FullName);
            }
        }

        public void WriteStreamFromStream(Stream StrmFrom, List<Stream> aStrmTo, long Size)
        {
            // Exactly Size bytes are moved; fewer from the source throws EndOfStreamException.
            Transfer(StrmFrom, aStrmTo, Size, "");
        }

        /// <summary>
        /// 스트림에서 정확히 FileSize 바이트를 읽어 파일로 저장한다.
        /// </summary>
        public void WriteFileFromStream(Stream Strm, string FullPath, long FileSize)
        {
            // FileMode.Create truncates an existing file; if Transfer throws, the partial file
            // stays on disk after the stream is closed.
            using (FileStream fs = new FileStream(FullPath, FileMode.Create, FileAccess.Write))
            {
                Transfer(Strm, new[] { fs }, FileSize, FullPath);
            }
        }

        /// <summary>
        /// 파일을 복사한다. 대상 파일이 있으면 덮어쓴다.
        /// </summary>
        public void CopyFile(string FullPathSrc, string FullPathDest)
        {
            FileInfo fi = new FileInfo(FullPathSrc);
            // The destination is created or truncated before copying, which gives the overwrite
            // behaviour.
            using (FileStream fs = new FileStream(FullPathDest, FileMode.Create, FileAccess.Write))
            {
                WriteStreamFromFile(new[] { fs }, fi);
            }
        }

        /// <summary>
        /// 폴더를 하위 폴더까지 복사한다.
        /// </summary>
        public void CopyDirectory(string FolderSrc, string FolderDest)
        {
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(FolderDest);
            foreach (string FullPath in Directory.GetFiles(FolderSrc))
            {
                // Each file goes through CopyFile, so DownloadProgress fires for every file
                // copied.
                CopyFile(FullPath, Path.Combine(FolderDest, Path.GetFileName(FullPath)));
            }
            foreach (string Folder in Directory.GetDirectories(FolderSrc))
            {
                // Recursing keeps the subfolder names, rebuilding the source tree under
                // FolderDest.
                CopyDirectory(Folder, Path.Combine(FolderDest, Path.GetFileName(Folder)));
            }
        }

        #endregion
    }
}
