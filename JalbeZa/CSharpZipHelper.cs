/*
 * Wraps SharpZipLib to unpack a whole archive into a folder, pack matching files from a folder,
 * and check whether a folder already holds every archived file. Entry names are relative paths
 * joined onto the folder. BeforeCompress lets a handler skip each file while packing, and
 * AfterExtract reports each file written.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace JalbeZa
{
    /// <summary>
    /// SharpZipLib로 압축하고 푼다. 항목 이름은 기준 폴더에 대한 상대 경로이다.
    /// </summary>
    public class CSharpZipHelper
    {
        public event EventHandler<CBeforeCompressEventArgs> BeforeCompress;
        public event EventHandler<CAfterExtractEventArgs> AfterExtract;

        /// <summary>
        /// 모든 항목을 폴더에 풀고(있으면 덮어씀) 수정 시각을 항목의 시각으로 맞춘다.
        /// </summary>
        public void ExtractZip(string ZipFullPath, string Folder)
        {
            using (ZipFile Zip = new ZipFile(ZipFullPath))
            {
                foreach (ZipEntry Entry in Zip)
                {
                    string FullPath = Path.Combine(Folder, Entry.Name);
                    if (Entry.IsDirectory)
                    {
                        Directory.CreateDirectory(FullPath);
                        continue;
                    }

                    // A file entry can come before any directory entry for its parent, so the
                    // parent folder is created for every file.
                    Directory.CreateDirectory(Path.GetDirectoryName(FullPath));
                    using (Stream StrmFrom = Zip.GetInputStream(Entry))
                    using (FileStream StrmTo = new FileStream(FullPath, FileMode.Create, FileAccess.Write))
                    {
                        StrmFrom.CopyTo(StrmTo);
                    }
                    // Copying leaves the current time on the file; setting the entry time lets
                    // ContainsAllFile match dates later.
                    File.SetLastWriteTime(FullPath, Entry.DateTime);

                    if (AfterExtract != null)
                        AfterExtract(this, new CAfterExtractEventArgs() { FullPath = FullPath, FileName = Path.GetFileName(FullPath) });
                }
            }
        }

        /// <summary>
        /// SourceFolder에서 SearchPattern에 맞는 파일을 압축한다.
        /// </summary>
        public void CreateZip(string ZipFullPath, string SearchPattern, SearchOption SearchOption, string SourceFolder)
        {
            // Trimming trailing separators makes Root.Length + 1 skip exactly one separator. For
            // Root C:\src and file C:\src\a\b.txt, the entry name is a\b.txt, which CleanName
            // turns into a/b.txt.
            string Root = Path.GetFullPath(SourceFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            using (ZipOutputStream Zip = new ZipOutputStream(File.Create(ZipFullPath)))
            {
                foreach (string FullPath in Directory.GetFiles(Root, SearchPattern, SearchOption))
                {
                    if (BeforeCompress != null)
                    {
                        CBeforeCompressEventArgs e = new CBeforeCompressEventArgs() { FullPathSrc = FullPath };
                        BeforeCompress(this, e);
                        // A handler sets Cancel to leave this file out, and nothing is written for
                        // it.
                        if (e.Cancel)
                            continue;
                    }

                    FileInfo fi = new FileInfo(FullPath);
                    ZipEntry Entry = new ZipEntry(ZipEntry.CleanName(FullPath.Substring(Root.Length + 1)));
                    Entry.DateTime = fi.LastWriteTime;
                    // Size and time are taken from the file on disk and stored in the entry
                    // header.
                    Entry.Size = fi.Length;
                    Zip.PutNextEntry(Entry);
                    using (FileStream fs = fi.OpenRead())
                    {
                        fs.CopyTo(Zip);
                    }
                    Zip.CloseEntry();
                }
            }
        }

        /// <summary>
        /// 압축 파일의 모든 항목이 폴더에 같은 크기(CompareSize), 같은 수정 시각(CompareDate, 2초 이내)으로
        /// 있으면 true. 압축 파일이 없으면 false
        /// </summary>
        public static bool ContainsAllFile(string ZipFullPath, string Folder, string Password, bool CompareSize, bool CompareDate)
        {
            if (!File.Exists(ZipFullPath))
                return false;

            using (ZipFile Zip = new ZipFile(ZipFullPath))
            {
                if (!string.IsNullOrEmpty(Password))
                {
                    // The password is set only when one is given, so an unencrypted archive is
                    // read without one.
                    Zip.Password = Password;
                }
                foreach (ZipEntry Entry in Zip)
                {
                    // Directory entries are skipped, so an archive holding only folders returns
                    // true whenever the archive exists.
                    if (Entry.IsDirectory)
                        continue;

                    FileInfo fi = new FileInfo(Path.Combine(Folder, Entry.Name));
                    // ZIP times have two-second resolution, so times within 2 seconds count as
                    // equal; a file 3 seconds newer fails. The first mismatch ends the check.
                    if (!fi.Exists
                        || (CompareSize && fi.Length != Entry.Size)
                        || (CompareDate && Math.Abs((fi.LastWriteTime - Entry.DateTime).TotalSeconds) > 2))
                        return false;
                }
            }

            return true;
        }
    }
}
