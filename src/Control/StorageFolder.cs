/*
 * Wraps a directory path in a folder object that creates, looks up, lists and deletes files and
 * subfolders through System.IO. The stored path is given a trailing separator by the constructor,
 * so most members build child paths by appending a name to it. Child files and folders come back
 * as new StorageFile and StorageFolder objects built from a path, and no handles stay open
 * afterwards. Unique-name file creation tries the plain name first, then numbered suffixes, using
 * a helper to shorten the name so the suffix fits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security;
using System.Text;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    public sealed class StorageFolder : IStorageFolder
    {
        private const string failerPrefixName = "(";
        private const string failerSuffixName = ")";
        /// <summary>
        /// Holds the folder path with a trailing separator, set once by the constructor; child
        /// names are appended directly to it.
        /// </summary>
        private string directoryPath = "";

        public StorageFolder(string path)
        {
            directoryPath = path;

            // A backslash is added only when neither separator ends the path, so "C:\data" becomes
            // "C:\data\" while "C:\data/" stays as it is.
            if (!(path.EndsWith("\\") || path.EndsWith("/")))
            {
                directoryPath += @"\";
            }
        }

        public string Name
        {
            get
            {
                // 末尾の区切り文字を除いた最後の要素がフォルダ名
                string path = directoryPath.TrimEnd('\\', '/');
                // LastIndexOfAny returns -1 when no separator remains, so +1 gives 0 and the whole
                // trimmed path is the name; for "C:\data\logs\" the result is "logs".
                return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            }
        }

        public string Path
        {
            get
            {
                return directoryPath;
            }
        }

        public StorageFile CreateFileAsync(string desiredName)
        {
            // Only builds the path object; nothing is created on disk, unlike the overload that
            // takes a collision option.
            string filePath = directoryPath + desiredName;
            return new StorageFile(filePath);
        }

        public StorageFile CreateFileAsync(string desiredName, CreationCollisionOption options)
        {
            string filePath = directoryPath + desiredName;
            switch (options)
            {
                case CreationCollisionOption.OpenIfExists:
                    if (File.Exists(filePath))
                    {
                        return new StorageFile(filePath);
                    }
                    // The empty using block disposes the stream at once, leaving a zero-length
                    // file with no open handle.
                    using (File.Create(filePath))
                    {
                    }
                    return new StorageFile(filePath);

                case CreationCollisionOption.GenerateUniqueName:
                    IOException lastException = null;
                    try
                    {
                        // FileMode.CreateNew throws IOException when the name already exists; it
                        // is caught so the suffixed attempts can follow.
                        using (File.Open(filePath, FileMode.CreateNew))
                        {
                            new StorageFile(filePath);
                        }
                        return new StorageFile(filePath);
                    }
                    catch (IOException e)
                    {
                        lastException = e;
                    }

                    // Tries the suffixes (1) through (254) in order and stops at the first file
                    // that can be created.
                    for (int i = 1; i < 255; i++)
                    {
                        // 接尾語の文字列を作成します
                        StringBuilder builder = new StringBuilder();
                        // Builds a suffix such as "(3)"; its length is passed to the helper so the
                        // shortened name leaves room for it.
                        builder.Append(failerPrefixName);
                        builder.Append(i);
                        builder.Append(failerSuffixName);

                        // ファイルの接尾語が必要な長さにつめたファイル名
                        string choppedName = Utility.ChopFilenameAsync(this, desiredName, builder.Length);
                        // ベースになるファイル名
                        string baseFileName = System.IO.Path.GetFileNameWithoutExtension(choppedName);
                        // 拡張子
                        string extension = System.IO.Path.GetExtension(choppedName);

                        // 指定したフォルダ名と接尾語をつなげて親パスまでのファイルパスを作成します
                        StringBuilder filePathBuilder = new StringBuilder();
                        // The suffix goes between the base name and the extension, so "report.txt"
                        // on the third try becomes "report(3).txt" when no shortening is needed.
                        filePathBuilder.Append(baseFileName);
                        filePathBuilder.Append(builder.ToString());
                        filePathBuilder.Append(extension);
                        // With the trailing separator already on directoryPath, Path.Combine gives
                        // the same result as plain concatenation.
                        filePath = System.IO.Path.Combine(directoryPath, filePathBuilder.ToString());

                        try
                        {
                            // ファイルを生成します
                            // 失敗した場合は例外が発生し、for文の次のループに遷移して再度ファイルを生成します
                            using (File.Open(filePath, FileMode.CreateNew))
                            {
                                new StorageFile(filePath);
                            }
                            return new StorageFile(filePath);
                        }
                        catch (IOException e)
                        {
                            // Any IOException moves on to the next suffix, whatever its cause.
                            lastException = e;
                            continue;
                        }
                    }
                    // Reached only when the plain name and all 254 suffixed names failed, so the
                    // last attempt's exception is the one raised.
                    throw lastException;

                case CreationCollisionOption.ReplaceExisting:
                    // File.Create truncates an existing file.
                    using (File.Create(filePath))
                    {
                    }

                    return new StorageFile(filePath);

                case CreationCollisionOption.FailIfExists:
                    // CreateNew throws an IOException if the file exists.
                    using (File.Open(filePath, FileMode.CreateNew))
                    {
                    }

                    // Reached only when CreateNew succeeded, so the returned file did not exist
                    // before this call.
                    return new StorageFile(filePath);

                default:
                    // Raised for any value outside the four handled options.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public StorageFolder GetFolderAsync(string name)
        {
            // Nothing is checked on disk, so the returned folder may not exist; the constructor
            // adds the trailing separator.
            string filePath = directoryPath + name;
            StorageFolder folder = new StorageFolder(filePath);
            return folder;
        }

        public StorageFolder CreateFolderAsync(string desiredName, CreationCollisionOption options)
        {
            string filePath = directoryPath + desiredName;
            // An existing folder is reused and a missing one is created, together with any missing
            // parent folders.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            return new StorageFolder(filePath);
        }

        public void DeleteAsync(StorageDeleteOption option)
        {
            // 削除に失敗した場合は7回まで再試行する
            for (int i = 0; i < 8; i++)
            {
                try
                {
                    // The recursive delete removes all contents; there are eight attempts in
                    // total, earlier failures are swallowed without delay and the eighth is
                    // rethrown.
                    Directory.Delete(directoryPath, true);
                    break;
                }
                catch (Exception)
                {
                    if (i >= 7)
                    {
                        throw;
                    }
                }
            }
        }

        public StorageFile GetFileAsync(string name)
        {
            string filePath = directoryPath + name;
            // Unlike CreateFileAsync, this checks existence first and throws FileNotFoundException
            // carrying the full path.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(filePath);
            }
            return new StorageFile(filePath);
        }

        public ReadOnlyCollection<StorageFile> GetFilesAsync()
        {
            // Directory.GetFiles returns full paths of this folder's own files, not subfolders or
            // nested files; an empty folder yields an empty collection.
            string[] files = Directory.GetFiles(directoryPath);
            List<StorageFile> storageFiles = new List<StorageFile>();
            for (int i = 0; i < files.Length; i++)
            {
                storageFiles.Add(new StorageFile(files[i]));
            }
            ReadOnlyCollection<StorageFile> readOnlyCollection = new ReadOnlyCollection<StorageFile>(storageFiles);
            return readOnlyCollection;
        }

        public static StorageFolder GetFolderFromPathAsync(string path)
        {
            // Same as calling the constructor; nothing is checked on disk.
            return new StorageFolder(path);
        }

        public ReadOnlyCollection<StorageFolder> GetFoldersAsync()
        {
            // Subfolder paths come back without a trailing separator, which the StorageFolder
            // constructor adds.
            string[] folders = Directory.GetDirectories(directoryPath);
            List<StorageFolder> storageItemInfos = new List<StorageFolder>();
            for (int i = 0; i < folders.Length; i++)
            {
                storageItemInfos.Add(new StorageFolder(folders[i]));
            }
            ReadOnlyCollection<StorageFolder> readOnlyCollection = new ReadOnlyCollection<StorageFolder>(storageItemInfos);
            return readOnlyCollection;
        }
    }
}
