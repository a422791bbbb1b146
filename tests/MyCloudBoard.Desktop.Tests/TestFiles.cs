/*
 * Builds the input files the tests hand to the program and reads back what the server stored.
 * Every file goes into a fresh folder under the fixture's root, so the fixture's Dispose removes
 * all of them. Image can also splice an EXIF orientation into a JPEG, which ThumbnailTests and
 * UploadTests use to test rotation. StoredNotebook finds a notebook by title among the server's
 * manifest.json files and parses it into the Manifest and Attachment contracts.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    /// <summary>
    /// Makes the scanned files and result files the tests upload, and reads what the stand-in stored.
    /// </summary>
    public static class TestFiles
    {
        public static string NewFolder(CloudFixture fixture)
        {
            // A GUID name keeps each test's files apart even though all tests share one root.
            string folder = Path.Combine(fixture.Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// An image of the given size; a JPEG gets an EXIF orientation when one is given.
        /// </summary>
        public static string Image(string folder, string name, int width, int height, ushort orientation = 0)
        {
            string path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.SteelBlue);
                // Only a name ending in ".png" is saved as PNG, and every other name is saved as
                // JPEG.
                bitmap.Save(stream, name.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
                byte[] data = stream.ToArray();
                if (0 == orientation)
                {
                    File.WriteAllBytes(path, data);
                    return path;
                }
                // APP1 with a little-endian TIFF header and one IFD0 entry: 0x0112 SHORT = orientation.
                var app1 = new MemoryStream();
                var writer = new BinaryWriter(app1);
                // Ten bytes: the "Exif" identifier with two zero bytes, then the little-endian
                // TIFF header "II*\0".
                writer.Write(Encoding.ASCII.GetBytes("Exif\0\0II*\0"));
                // The IFD0 offset 8 points just past the 8-byte TIFF header, and the IFD holds one
                // entry.
                writer.Write(8); writer.Write((ushort)1);
                // The tag is 0x0112, of type 3 (SHORT), with a count of 1. The value is written as
                // a 4-byte int, which puts the SHORT in the first two bytes of the value field in
                // little-endian.
                writer.Write((ushort)0x0112); writer.Write((ushort)3); writer.Write(1); writer.Write((int)orientation);
                // A next-IFD offset of 0 ends the chain. The APP1 body is then 10 + 4 + 2 + 12 + 4
                // = 32 bytes.
                writer.Write(0);
                using (var file = File.Create(path))
                {
                    // The first two bytes are the JPEG start-of-image marker, and the APP1 segment
                    // goes right after it.
                    file.Write(data, 0, 2);
                    // The segment length counts its own two length bytes but not the marker, so it
                    // is 32 + 2 = 34, written big-endian.
                    int length = (int)app1.Length + 2;
                    file.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
                    app1.WriteTo(file);
                    file.Write(data, 2, data.Length - 2);
                }
            }
            return path;
        }

        public static string Text(string folder, string name, string content)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// A result file as the scanner software writes it: Shift_JIS, CRLF.
        /// </summary>
        public static string ResultFile(string folder, string content)
        {
            string path = Path.Combine(folder, "Result.ini");
            // Each "\n" becomes "\r\n", and the text is encoded as Shift_JIS, so parsing is tested
            // on the same bytes the scanner software writes.
            File.WriteAllText(path, content.Replace("\n", "\r\n"), Encoding.GetEncoding("shift_jis"));
            return path;
        }

        public static Size ImageSize(string path)
        {
            // The image is read from a copy in memory, so the file is not held open while the
            // image lives.
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            using (var image = System.Drawing.Image.FromStream(stream))
            {
                return image.Size;
            }
        }

        /// <summary>
        /// The manifest of the notebook the stand-in stored with this title.
        /// </summary>
        public static Manifest StoredNotebook(CloudFixture fixture, string title, out string folder)
        {
            // Every manifest under the data folder is read until one has this exact title. If two
            // notebooks share a title, whichever GetFiles lists first is returned. With no match,
            // both the result and folder are null.
            foreach (string manifestPath in Directory.GetFiles(fixture.DataDir, "manifest.json", SearchOption.AllDirectories))
            {
                using (var stream = File.OpenRead(manifestPath))
                {
                    var manifest = (Manifest)new DataContractJsonSerializer(typeof(Manifest)).ReadObject(stream);
                    if (title == manifest.Title)
                    {
                        folder = Path.GetDirectoryName(manifestPath);
                        return manifest;
                    }
                }
            }
            folder = null;
            return null;
        }

        [DataContract]
        public class Manifest
        {
            [DataMember(Name = "title")] public string Title;
            [DataMember(Name = "tagIds")] public long[] TagIds;
            [DataMember(Name = "thumbnail")] public string Thumbnail;
            [DataMember(Name = "attachments")] public Attachment[] Attachments;
        }

        [DataContract]
        public class Attachment
        {
            [DataMember(Name = "file")] public string File;
        }
    }
}
