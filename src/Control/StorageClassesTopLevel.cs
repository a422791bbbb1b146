/*
 * Wraps a System.IO.Stream in the stream interfaces and provides a byte-array buffer type. Each
 * stream class forwards disposal, flushing and sizing to its InternalStream, which must be
 * assigned before use.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// 入力ストリーム
    /// </summary>
    /// <remarks>
    ///  実体は任意。完了時には Stream.Close() で終了する
    /// </remarks>
    class PortingInputStream : IInputStream, IDisposable
    {
        public Stream InternalStream { get; set; }
        /// <summary>
        /// Dispose closes the wrapped stream, so disposing this wrapper also ends the underlying
        /// stream.
        /// </summary>
        public void Dispose() { InternalStream.Close(); }
    }

    /// <summary>
    /// 出力ストリーム
    /// </summary>
    /// <remarks>
    ///  実体は任意。完了時には Stream.Close() で終了する
    /// </remarks>
    class PortingOutputStream : IOutputStream, IDisposable
    {
        public Stream InternalStream { get; set; }
        public void Dispose() { InternalStream.Close(); }
        public bool Flush() { InternalStream.Flush(); return true; }
    }

    /// <summary>
    /// 非シーケンシャルストリーム(R/W過程での非同期読み書きが自由)
    /// </summary>
    /// <remarks>
    ///  取得されたストリームは Dispose() で破棄されます。
    /// </remarks>
    public class IRandomAccessStream : IInputStream, IOutputStream, IDisposable
    {
        public Stream InternalStream { get; set; }
        /// <summary>
        /// Size maps to Length and SetLength; the unchecked casts turn values above long.MaxValue
        /// negative, and the stream rejects those.
        /// </summary>
        public ulong Size
        {
            get { return (ulong)InternalStream.Length; }
            set
            {
                // ストリームの長さを指定サイズにする（0なら空にする）
                InternalStream.SetLength((long)value);
            }
        }
        public void Dispose() { InternalStream.Dispose(); }
        public bool Flush() { InternalStream.Flush(); return true; }

        /// <summary>
        /// Positions are always measured from the start of the stream.
        /// </summary>
        public void Seek(ulong position)
        {
            /**
             * 位置、位置長が有効挿絵長を超えた位置の場合...
             *  Read　時には途中まで
             *  Write時には、そこから指定したサイズに達するまでデータが書き込まれる。
             */
            InternalStream.Seek( (long)position, SeekOrigin.Begin );
        }
    }

    /// <summary>
    /// コンテンツタイプ付き非シーケンシャルストリーム(R/W過程での非同期読み書きが自由)
    /// </summary>
    public class IRandomAccessStreamWithContentType : IRandomAccessStream
    {
    }

    /// <summary>
    /// バッファクラス
    /// </summary>
    class PortingBuffer : IBuffer
    {
        /// <summary>
        /// Length is kept equal to the array length only by the constructor and the Buffer setter.
        /// </summary>
        public UInt32 Length { get; set; }

        /// <summary>
        /// 引き数がnullだったら内容がnull
        /// </summary>
        /// <param name="src">コピー元データ</param>
        public PortingBuffer(byte[] src)
        {
            // Both the constructor and the Buffer setter store a copy, so later changes to the
            // source array do not show here; the getter returns the stored array itself.
            if (null == src)
            {
                this.buffer = null;
                this.Length = 0;
            }
            else
            {
                this.buffer = src.Clone() as byte[];
                this.Length = (uint)this.buffer.Length;
            }
        }
        private byte[] buffer;
        public byte[] Buffer
        {
            get
            {
                return this.buffer;
            }
            set
            {
                // Unlike the constructor, the setter has no null case; value.Clone() needs a
                // non-null array.
                this.buffer = value.Clone() as byte[];
                this.Length = (uint)this.buffer.Length;
            }
        }
    }
}
