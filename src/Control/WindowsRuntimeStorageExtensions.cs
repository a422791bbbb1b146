using System.IO;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{

    /// <summary>
    /// Windows.Storage.IStorageFile生成拡張メソッドの実装
    /// </summary>
    public static class WindowsRuntimeStorageExtensions
    {
        /// <summary>
        /// System.IO型の出力ストリームへの変換
        /// </summary>
        /// <remarks>
        /// 突貫で実装
        /// </remarks>
        /// <param name="windowsRuntimeFile">ストリーム化するファイル</param>
        /// <returns><see cref="System.IO.Stream"/> that represents the output stream.</returns>
        public static System.IO.Stream OpenStreamForWriteAsync(this IStorageFile windowsRuntimeFile)
        {
            // FileMode.Create truncates an existing file; the caller must close the returned
            // stream.
            return new FileStream(windowsRuntimeFile.Path, FileMode.Create);
        }
    }
}
