/*
 * Base class for data-contract entities. It gives subclasses a property setter plus
 * DataContractSerializer helpers for deep copying and for writing entities to and reading them
 * from storage files. Serialization goes through a memory stream before the file is touched, and
 * reading reports any failure as null instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /**
     * データのベース
     */
    [DataContract]
    public abstract class AbstractData
    {
        /**
        * プロパティ値をセットします
        *
        * @param storage データオブジェクト
        * @param value
        * @return true
        * @since 2014.06.04
        */
        protected bool SetProperty<T>(ref T storage, T value)
        {
            // Assigns unconditionally and returns true even when the value is unchanged, so the
            // return value cannot be used to detect a change.
            storage = value;
            return true;
        }

        /**
        * オブジェクトのディープコピー処理
        *
        * @param type オブジェクトの型
        * @return コピーしたオブジェクト
        * @since 2012.07.24
        */
        protected object DeepCopy(Type type)
        {
            // Copies by writing this object with the serializer and reading it back, so only
            // data-contract members survive and the result is a separate object graph. type must
            // match the runtime type or list it as a known type, otherwise WriteObject throws.
            DataContractSerializer serializer = new DataContractSerializer(type);
            System.IO.MemoryStream stream = new System.IO.MemoryStream();

            serializer.WriteObject(stream, this);
            stream.Seek(0, SeekOrigin.Begin);
            object result = serializer.ReadObject(stream);
            return result;
        }

        /**
        *　ファイルにデータをシリアライズします
        *
        * @param outFile シリアライズ先のファイル
        * @param serialType シリアライズする型
        * @param data シリアライズするデータ
        * @since 2012.07.24
        */
        protected static void SerializeAsync(StorageFile outFile, Type serialType, object data)
        {
            // Serializing into memory first means a serialization exception is thrown before the
            // file is opened, leaving the target file untouched in that case.
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            DataContractSerializer serialyzer = new DataContractSerializer(serialType);

            // ストリームにデータをシリアライズしています。
            serialyzer.WriteObject(memStream, data);

            // ストレージをストリームとして扱います。
            using (Stream fileStream = outFile.OpenStreamForWriteAsync())
            {
                // WriteObject leaves the position at the end, so without this rewind CopyTo would
                // copy nothing.
                memStream.Seek(0, SeekOrigin.Begin);
                memStream.CopyTo(fileStream);
                fileStream.Flush();
            }
        }

        /**
        *　ファイルからデータをデシリアライズします
        *
        * @param inFile デシリアライズ元のファイル
        * @param serialType デシリアライズする型
        * @since 2012.07.24
        */
        protected static object DeserializeAsync(StorageFile inFile, Type serialType)
        {
            // Any failure leaves result null, whether the file is missing, the stream is
            // unreadable or the data does not match serialType. Callers must treat null as no
            // data.
            object result = null;
            try
            {
                using (var storageStream = inFile.OpenSequentialReadAsync())
                {
                    // ストリームからデータを復元しています。
                    DataContractSerializer serializer = new DataContractSerializer(serialType);
                    result = serializer.ReadObject(storageStream.AsStreamForRead());
                }
            }
            catch
            { }
            return result;
        }

    }
}
