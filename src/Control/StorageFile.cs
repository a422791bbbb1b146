/*
 * Represents a file by its full path and reads its properties from the file system and registry on
 * each access. CopyAsync copies the file into a StorageFolder, either overwriting or retrying with
 * numbered names, and returns a new StorageFile for the copy. The open methods return wrappers
 * around a read-only FileStream, which the caller must dispose.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// Windows.Storage.StorageFile同等クラス
    /// </summary>
    /// <remarks>
    ///  * フォルダ先フルパスではなくフォルダインスタンスで実装する
    ///  * ストリームはあくまで読書するだけであり、実ストリームの開閉Closeの責任はコンシューマにある
    /// </remarks>
    public sealed class StorageFile : IStorageFile
    {
        /// <summary>
        /// These wrap the retry counter in CopyAsync, giving names such as report(1).pdf.
        /// </summary>
        private const string failerPrefixName = "(";
        private const string failerSuffixName = ")";

        private Uri orgUri;
        private string fullPath = "";
        public StorageFile(string newFullPath)
        {
            fullPath = newFullPath;
            Init();
        }
        public StorageFile(Uri newUriPath)
        {
            orgUri = newUriPath;
            fullPath = newUriPath.LocalPath;
            Init();
        }
        private void Init()
        {
        }

        public string ContentType
        {
            get
            {
                // The MIME type comes from the Content Type value of the lower-cased extension's
                // key under HKEY_CLASSES_ROOT; a missing key or value gives application/unknown.
                FileInfo fileInfo = new FileInfo(fullPath);
                string type = "application/unknown";
                RegistryKey rk = Registry.ClassesRoot.OpenSubKey(fileInfo.Extension.ToLower());
                if( null!=rk ){
                    object cnt= rk.GetValue("Content Type");
                    rk.Dispose();
                    if (null != cnt)
                    {
                        type = cnt.ToString();
                    }
                }
                return type;
            }
        }

        public DateTimeOffset DateCreated
        {
            get {
                // The local creation time is converted implicitly to a DateTimeOffset with the
                // local offset.
                return File.GetCreationTime(fullPath);
            }
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(fullPath); }
        }

        public string Path
        {
            get { return fullPath; }
        }
        public ulong Length
        {
            get {
                // FileInfo.Length throws FileNotFoundException when the file does not exist.
                FileInfo fileInfo = new FileInfo(fullPath);
                return (ulong)fileInfo.Length;
            }
        }

        /// <summary>
        /// ファイルを指定フォルダへコピーする
        /// </summary>
        /// <param name="destinationFolder">コピー先フォルダ</param>
        /// <param name="desiredNewName">コピー先ファイル名</param>
        /// <param name="option">同名ファイルが存在する場合の動作</param>
        /// <returns>コピー先ファイル</returns>
        public StorageFile CopyAsync(IStorageFolder destinationFolder, string desiredNewName, NameCollisionOption option)
        {
            // destinationFolder must be a StorageFolder; any other implementation throws
            // InvalidCastException.
            StorageFolder destFolder = (StorageFolder)destinationFolder;

            string destFullPath = System.IO.Path.Combine(destFolder.Path, desiredNewName);

            // For GenerateUniqueName, the plain name is tried first without overwriting; every
            // other option overwrites an existing file.
            if (option == NameCollisionOption.GenerateUniqueName)
            {

                IOException exception = null;
                try
                {
                    //! 「(1)」付きファイルが存在する場合の対応
                    System.IO.File.Copy(fullPath, destFullPath, false);
                    return new StorageFile(destFullPath);
                }
                catch (IOException ioe)
                {
                    // チャレンジすればいいとおもう
                    exception = ioe;
                }

                // そういう状況で 254 回までトライ
                for (int cnt = 1; cnt < 255; cnt ++)
                {
                    // Each pass builds the suffix (n) for n from 1 to 254 and tries that name.
                    // Only IOException leads to another try, and after the last one the most
                    // recent IOException is thrown.
                    StringBuilder newFileNameBase = new StringBuilder();
                    newFileNameBase.Append(failerPrefixName);
                    newFileNameBase.Append(cnt);
                    newFileNameBase.Append(failerSuffixName);

                    // 新ファイル名作成
                    string newBageFilename = Utility.ChopFilenameAsync(destFolder, desiredNewName, newFileNameBase.Length);

                    // x.txt = x[base]+.txt
                    string newBageFilenameBase = System.IO.Path.GetFileNameWithoutExtension(newBageFilename);
                    string newBageFilenameExt = System.IO.Path.GetExtension(newBageFilename);

                    // x(number).txt = x[base]+(number)+.txt
                    StringBuilder newFileName = new StringBuilder();
                    // The suffix goes between base name and extension: with report.pdf and n = 2
                    // the target is report(2).pdf, if shortening leaves the name unchanged.
                    newFileName.Append(newBageFilenameBase);
                    newFileName.Append(newFileNameBase.ToString());
                    newFileName.Append(newBageFilenameExt);

                    // result
                    destFullPath = System.IO.Path.Combine(destFolder.Path, newFileName.ToString());

                    try
                    {
                        System.IO.File.Copy(fullPath, destFullPath, false);
                        return new StorageFile(destFullPath);
                    }
                    catch (IOException ioe)
                    {
                        exception = ioe;
                    }
                }
                throw exception;
            }
            else
            {
                // それ以外は上書きコピーする
                System.IO.File.Copy(fullPath, destFullPath, true);
                return new StorageFile(destFullPath);
            }
        }

        public void DeleteAsync()
        {
            // File.Delete does not throw when the file is already gone.
            System.IO.File.Delete(fullPath);
        }
        /// <summary>
        /// The option is accepted but does not change what is deleted.
        /// </summary>
        public void DeleteAsync(StorageDeleteOption option)
        {
            System.IO.File.Delete(fullPath);
        }
        /// <summary>
        /// ファイルを開き、ファイルの内容を読み取りストリームとして返します。
        /// </summary>
        /// <returns>IRandomAccessStreamWithContentType を返します。</returns>
        public IRandomAccessStreamWithContentType OpenReadAsync()
        {
            // The returned stream owns an open read-only FileStream; disposing it releases the
            // file.
            IRandomAccessStreamWithContentType result = new IRandomAccessStreamWithContentType() {
                InternalStream = System.IO.File.OpenRead(fullPath) //R/O
            };
            return result;
        }
        /// <summary>
        /// ファイルを開き、ファイルの内容を左から右へ読み取りストリームとして返します。
        /// </summary>
        /// <returns>IInputStream を返します。</returns>
        public IInputStream OpenSequentialReadAsync()
        {
            // Gives the same read-only stream as OpenReadAsync, wrapped in the sequential input
            // type, which closes it on Dispose.
            return new PortingInputStream() {InternalStream = System.IO.File.OpenRead(fullPath) };
        }
    }
}
