/*
 * Declares storage option enums and minimal file, folder, buffer and stream interfaces whose only
 * members are a path, a length or a flush.
 */
namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum FileAccessMode
    {
        Read,
        Write
    }

    /// <summary>
    /// Unlike CreationCollisionOption, this enum has no OpenIfExists member.
    /// </summary>
    public enum NameCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists
    }

    public enum StorageDeleteOption
    {
        Default,
        PermanentDelete
    }

    public interface IBuffer
    {
        uint Length { get; set; }
    }

    public interface IOutputStream : System.IDisposable
    {
        /// <summary>
        /// Flush returns a bool, so callers get a result value back.
        /// </summary>
        bool Flush();
    }

    public interface IStorageFile
    {
        string Path { get; }
    }

    public interface IInputStream : System.IDisposable
    {
    }

    public interface IStorageFolder
    {
    }
}
