/*
 * Checks how CUpload names folders, files and URLs for each UploadTypes value, and how it moves
 * and copies files inside a site folder built on disk. MakeSite writes each file with its own
 * relative path as its content, so reading a moved or copied file shows which source it came from.
 * WebSite.Create(...).Run executes the CUpload calls inside that site, so paths such as
 * /PublicData/... resolve under the temporary folder. The values the calls return are carried out
 * of Run, and the assertions then run outside it. A local HTTP server supplies the image for the
 * web-address case.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using PrisaRio;
using Xunit;

namespace Tests
{
    public class CUploadTests
    {
        [Fact]
        public void Names_urls_and_folders_follow_the_upload_type()
        {
            // The folder is /PublicData/ plus the enum name, and the column is the part of the
            // name after the underscore.
            Assert.Equal("/PublicData/Good_ImageName1", CUpload.GetFolderByUploadType(UploadTypes.Good_ImageName1));
            Assert.Equal("ImageName1", CUpload.GetColumnNameByUploadType(UploadTypes.Good_ImageName1));
            // A stored file is named from the enum name, the key and ".file", so Memo_FileName
            // with key 7 gives Memo_FileName.7.file; that type's files live under /App_Data rather
            // than /PublicData.
            Assert.Equal("Memo_FileName.7.file", CUpload.GetRealUploadFileName(UploadTypes.Memo_FileName, 7));
            Assert.Equal("/App_Data/Memo_FileName/Memo_FileName.7.file", CUpload.GetRealUploadFullUrl(UploadTypes.Memo_FileName, 7));
            // Both the download link and the popup link pass the type name and the key as query
            // values.
            Assert.Equal("/tool/download.aspx?UploadType=Memo_FileName&Key=7", CUpload.GetDownloadUrl(UploadTypes.Memo_FileName, 7));
            Assert.Equal("javascript:CCommon.ShowPopImage('/tool/pop_image.aspx?UploadType=Event_ImageName&Key=3');", CUpload.GetHrefToPopImage(UploadTypes.Event_ImageName, 3));
        }

        /// <summary>
        /// Each argument is a relative path with forward slashes, and its text is also written as
        /// the file's content.
        /// </summary>
        static string MakeSite(params string[] Files)
        {
            string Folder = ProgramRunner.NewFolder();
            foreach (string File in Files)
            {
                string FullPath = Path.Combine(Folder, File);
                // Parent folders are created first, because writing a file does not create them.
                Directory.CreateDirectory(Path.GetDirectoryName(FullPath));
                // Fully qualified because the loop variable named File hides the File class.
                System.IO.File.WriteAllText(FullPath, File);
            }
            return Folder;
        }

        [Fact]
        public void MoveTempFile_and_CopyUploaded_move_and_copy_within_the_site_and_an_existing_target_is_refused()
        {
            // The x file only makes the Good_ImageName1 folder exist before the calls run.
            string Site = MakeSite("PublicData/Temp/Temp.k1.file", "PublicData/Good_ImageName1/x");

            string Refused = WebSite.Create(Site).Run(() =>
            {
                // The temp file for key k1 becomes Good_ImageName1.5.file.
                CUpload.MoveTempFile("k1", UploadTypes.Good_ImageName1, 5);
                CUpload.CopyUploaded(UploadTypes.Good_ImageName1, 5, 6);
                try
                {
                    // The target for key 6 now exists, so this second copy throws; its message is
                    // returned instead of escaping Run.
                    CUpload.CopyUploaded(UploadTypes.Good_ImageName1, 5, 6);
                    return "";
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            });

            string Folder = Path.Combine(Site, "PublicData", "Good_ImageName1");
            Assert.False(File.Exists(Path.Combine(Site, "PublicData", "Temp", "Temp.k1.file")));
            // Both stored files hold the temp file's text, which shows the move came first and the
            // copy was made from its result.
            Assert.Equal("PublicData/Temp/Temp.k1.file", File.ReadAllText(Path.Combine(Folder, "Good_ImageName1.5.file")));
            Assert.Equal("PublicData/Temp/Temp.k1.file", File.ReadAllText(Path.Combine(Folder, "Good_ImageName1.6.file")));
            // The refusal message is the full target path followed by a fixed text.
            Assert.Equal(Path.Combine(Folder, "Good_ImageName1.6.file") + " 파일이 존재합니다.", Refused);
        }

        [Fact]
        public void CopyImgSrcBackground_moves_or_copies_the_named_images_into_the_upload_folder_and_leaves_paths_outside_alone()
        {
            // The images lie under ckfinder/userfiles, under images, at the site root, and already
            // in the upload folder.
            string Site = MakeSite("ckfinder/userfiles/a.png", "ckfinder/userfiles/b.png", "images/c.png", "outside.png", "PublicData/Board_Content/e.png");

            // Three calls share one Run: one moves only user-file images, one copies any image
            // with false as its last argument, and one sees an image already in place.
            string[] Html = WebSite.Create(Site).Run(() => new[]
            {
                CUpload.CopyImgSrcBackground("<p><img src=\"/ckfinder/userfiles/a.png\" /><img src=\"/images/c.png\" />"
                    + "<img src=\"/ckfinder/userfiles/../../outside.png\" /></p><table background=\"/ckfinder/userfiles/b.png\">",
                    CopyImgSrcTypes.MoveStartsWithUserFiles, UploadTypes.Board_Content, true),
                CUpload.CopyImgSrcBackground("<img src=\"/images/c.png\" />", CopyImgSrcTypes.CopyAllImgSrc, UploadTypes.Board_Content, false),
                // Saved a second time: the image already lies in the upload folder under its name.
                CUpload.CopyImgSrcBackground("<img src=\"/PublicData/Board_Content/e.png\" />", CopyImgSrcTypes.MoveAllImgSrc, UploadTypes.Board_Content, true)
            });

            string Folder = Path.Combine(Site, "PublicData", "Board_Content");
            // Only the two sources under /ckfinder/userfiles are rewritten, including the table's
            // background attribute; the /images path and the path that climbs out with ".." stay
            // as written.
            Assert.Equal("<p><img src=\"/PublicData/Board_Content/a.png\" /><img src=\"/images/c.png\" />"
                + "<img src=\"/ckfinder/userfiles/../../outside.png\" /></p><table background=\"/PublicData/Board_Content/b.png\">", Html[0]);
            Assert.Equal("ckfinder/userfiles/a.png", File.ReadAllText(Path.Combine(Folder, "a.png")));
            Assert.Equal("ckfinder/userfiles/b.png", File.ReadAllText(Path.Combine(Folder, "b.png")));
            Assert.False(File.Exists(Path.Combine(Site, "ckfinder", "userfiles", "a.png")));
            Assert.True(File.Exists(Path.Combine(Site, "outside.png")));

            // With false as the last argument, the copy received a 36-character name of hex digits
            // and dashes in place of c.png.
            Match Copied = Regex.Match(Html[1], "^<img src=\"/PublicData/Board_Content/(?<Name>[0-9a-f-]{36}\\.png)\" />$");
            Assert.True(Copied.Success, Html[1]);
            Assert.Equal("images/c.png", File.ReadAllText(Path.Combine(Folder, Copied.Groups["Name"].Value)));
            // A copy leaves its source in place, unlike the move of a.png.
            Assert.True(File.Exists(Path.Combine(Site, "images", "c.png")));

            // A source that already lies in the upload folder under its own name is left
            // unchanged, both in the HTML and on disk.
            Assert.Equal("<img src=\"/PublicData/Board_Content/e.png\" />", Html[2]);
            Assert.Equal("PublicData/Board_Content/e.png", File.ReadAllText(Path.Combine(Folder, "e.png")));
        }

        [Fact]
        public void CopyImgSrcBackground_copies_an_image_from_a_web_address_into_the_upload_folder()
        {
            // The x file only makes the Board_Content folder exist.
            string Site = MakeSite("PublicData/Board_Content/x");
            using (StandInServerRunner Server = new StandInServerRunner())
            {
                File.WriteAllText(Path.Combine(Server.Folder, "d.png"), "served d.png");

                // This Run overload passes the server's address into the delegate as its argument.
                string Html = WebSite.Create(Site).Run(Url => CUpload.CopyImgSrcBackground("<img src=\"" + Url + "\" />",
                    CopyImgSrcTypes.CopyStartsWithHttp, UploadTypes.Board_Content, true), Server.UrlHttp + "/d.png");

                // The stored copy keeps the last segment of the address, d.png, as its name.
                Assert.Equal("<img src=\"/PublicData/Board_Content/d.png\" />", Html);
                Assert.Equal("served d.png", File.ReadAllText(Path.Combine(Site, "PublicData", "Board_Content", "d.png")));
            }
        }
    }
}
