/*
 * Runs the upload job the way Program and the progress dialog do, against the local server. A
 * result file is parsed into its file list, then LoginAndPrepare logs in, fetches the account,
 * sets up the cache and registers the photo and file tags. Upload then creates, tags and sends one
 * notebook per file. CloudTests reuses these two helpers. The main test then checks the stored
 * manifests for tags, exact file bytes and thumbnails.
 */
using System.IO;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Xunit;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    /// <summary>
    /// The upload job: what Program and ProgressDialog.RegistNotebook do with a result file.
    /// </summary>
    [Collection("cloud")]
    public class UploadTests
    {
        private readonly CloudFixture _Fixture;

        public UploadTests(CloudFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>
        /// Logs in, then runs RegistNotebook's setup (account, cache, system tags) and returns the
        /// photo and file tags.
        /// </summary>
        internal static TagListData[] LoginAndPrepare(string mail)
        {
            // Each step is asserted as Normal, so a failure is reported at the step where it
            // happens. The tag objects are filled in by CreateTagAsync, and callers later read
            // their ids from them.
            Assert.Equal(DDCCode.DataControlResultType.Normal, CertificationControl.LoginAsync(mail, CloudFixture.Password, false));
            Assert.Equal(DDCCode.DataControlResultType.Normal, CertificationControl.GetAccountInfoAsync().Result);
            LocalCacheManager.InitCacheAsync();
            var tags = new[] { new TagListData { DDC_tlist_tagText = "写真" }, new TagListData { DDC_tlist_tagText = "ファイル" } };
            foreach (TagListData tag in tags)
            {
                Assert.Equal(DDCCode.DataControlResultType.Normal, TagControl.CreateTagAsync(tag, false));
            }
            return tags;
        }

        /// <summary>
        /// Makes the local notebook for a file, tags it as RegistNotebook does and uploads it.
        /// </summary>
        internal static DDCCode.DataControlResultType Upload(string path, TagListData[] tags)
        {
            var notebook = new NotebookListData();
            NoteData note = NotebookControl.CreateNewNotebookAsync(new StorageFile(path), Path.GetFileNameWithoutExtension(path), notebook, DDCCode.NotebookKind.Unknown);
            // Photos get tags[0] and everything else gets tags[1], matching the order
            // LoginAndPrepare returns.
            note.DDC_note_add_tagid(notebook.DDC_nlist_isPhoto ? tags[0].DDC_tlist_tagId : tags[1].DDC_tlist_tagId);
            // The drawer is looked up before the upload so that the finally block can delete this
            // notebook's cache whether the upload succeeds, fails or throws.
            StorageFolder drawer = CacheDirectoryAccesor.GetDrawersDirAsync(SessionEntity.UserId, LocalCacheManager.DrawerId);
            try
            {
                NotebookResultEntity result = NotebookControl.CreateNotebookAsync(note, notebook, false);
                if (DDCCode.DataControlResultType.Normal == result.Result)
                {
                    // On success the result must carry the same NoteData object that was passed
                    // in, not a copy.
                    Assert.Same(note, result.resultNoteData);
                }
                return result.Result;
            }
            finally
            {
                CacheDirectoryAccesor.DeleteNoteCacheAsync(drawer, note.DDC_note_notebookId);
            }
        }

        [Fact]
        public void ResultFileOfJpegAndPdfUploadsBothNotebooks()
        {
            string folder = TestFiles.NewFolder(_Fixture);
            // The '=' in this name ends up inside a "File1=" value. The later lookup by title
            // "scan=001" shows that the whole path survived parsing.
            string jpeg = TestFiles.Image(folder, "scan=001.jpg", 1200, 800, 6);
            string pdf = TestFiles.Text(folder, "scan002.pdf", "%PDF-1.4\n%scanned\n");
            var parser = new ResultFileParser(TestFiles.ResultFile(folder,
                "[INFO]\nApplication=ScanSnap Manager\nFileDesc=PFUFILELISTFORMAT\n[FILES]\nFile1=" + jpeg + "\nFile2=" + pdf + "\n"));
            Assert.Equal(ResultFileParser.ParseResult.Normal, parser.Parse());
            Assert.Equal(ResultFileParser.CallerApplicationType.ScanSnapManager, parser.CallerApplication);

            TagListData[] tags = LoginAndPrepare(CloudFixture.Mail);
            foreach (string path in parser.SendFileList)
            {
                Assert.Equal(DDCCode.DataControlResultType.Normal, Upload(path, tags));
            }
            CertificationControl.LogoutAsync();

            string stored;
            TestFiles.Manifest photo = TestFiles.StoredNotebook(_Fixture, "scan=001", out stored);
            Assert.Equal(new[] { long.Parse(tags[0].DDC_tlist_tagId) }, photo.TagIds);
            Assert.Equal(File.ReadAllBytes(jpeg), File.ReadAllBytes(Path.Combine(stored, photo.Attachments[0].File)));
            System.Drawing.Size thumbnail = TestFiles.ImageSize(Path.Combine(stored, photo.Thumbnail));
            // The stored thumbnail must respect the same 450 and 1024 bounds that ThumbnailTests
            // checks.
            Assert.True(System.Math.Min(thumbnail.Width, thumbnail.Height) <= 450 && System.Math.Max(thumbnail.Width, thumbnail.Height) <= 1024);

            TestFiles.Manifest document = TestFiles.StoredNotebook(_Fixture, "scan002", out stored);
            Assert.Equal(new[] { long.Parse(tags[1].DDC_tlist_tagId) }, document.TagIds);
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(stored, document.Attachments[0].File)));
            // The PDF notebook is stored without any thumbnail.
            Assert.Null(document.Thumbnail);
        }
    }
}
