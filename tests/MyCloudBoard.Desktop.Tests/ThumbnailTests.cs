/*
 * Checks the size and orientation of the thumbnails ImageControl makes, and checks that a notebook
 * is still created when no thumbnail can be made. The second test sets a session user id directly
 * instead of logging in, and clears it afterwards.
 */
using System.Drawing;
using System.IO;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Xunit;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    /// <summary>
    /// The thumbnail of an uploaded image: its bounds, its EXIF rotation, and a failure that does
    /// not fail the notebook.
    /// </summary>
    [Collection("cloud")]
    public class ThumbnailTests
    {
        private readonly CloudFixture _Fixture;

        public ThumbnailTests(CloudFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>
        /// The expected sizes fit the shorter side within 450 and the longer within 1024, and never
        /// enlarge. Orientation 6 turns 1200×800 upright to 800×1200, and 450/800 = 0.5625 gives
        /// 450×675. Orientation 3 (180°) keeps it landscape at 675×450. For 3000×1000, 1024/3000
        /// gives 1024×341.
        /// </summary>
        [Theory]
        [InlineData("photo.jpg", 1200, 800, 6, 450, 675)]
        [InlineData("photo.jpg", 1200, 800, 3, 675, 450)]
        [InlineData("small.png", 300, 200, 0, 300, 200)]
        [InlineData("wide.jpg", 3000, 1000, 0, 1024, 341)]
        public void ThumbnailIsBoundedAndUpright(string name, int width, int height, int orientation, int expectedWidth, int expectedHeight)
        {
            string folder = TestFiles.NewFolder(_Fixture);
            string image = TestFiles.Image(folder, name, width, height, (ushort)orientation);

            StorageFile thumbnail = ImageControl.CreateThumbnailFile(new StorageFolder(folder), new StorageFile(image));

            Assert.Equal(new Size(expectedWidth, expectedHeight), TestFiles.ImageSize(thumbnail.Path));
        }

        [Fact]
        public void ImageWithoutThumbnailStillBecomesANotebook()
        {
            SessionEntity.UserId = "thumbnail";
            string broken = TestFiles.Text(TestFiles.NewFolder(_Fixture), "broken.jpg", "not an image");
            var notebook = new NotebookListData();

            NoteData note = NotebookControl.CreateNewNotebookAsync(new StorageFile(broken), "broken", notebook);
            SessionEntity.Clear();

            Assert.NotNull(note);
            // A broken image leaves the thumbnail name empty, but the notebook still waits for
            // registration.
            Assert.True(string.IsNullOrEmpty(notebook.DDC_nlist_thumbnailName));
            Assert.Equal(DDCCode.NotebookSyncStatus.WaitRegist, notebook.DDC_nlist_status);
        }
    }
}
