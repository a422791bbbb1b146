/*
 * Appends UTF-8 text to a file by casting it to StorageFile and writing straight to its path on
 * disk.
 */
using System.IO;
using System.Text;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    public static class FileIO
    {
        public static void AppendTextAsync(IStorageFile file, string contents)
        {
            StorageFile storageFile = file as StorageFile;
            File.AppendAllText(storageFile.Path, contents, Encoding.UTF8);
        }
    }
}
