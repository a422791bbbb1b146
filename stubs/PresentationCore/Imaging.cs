// Stand-in for WPF's imaging (PresentationCore) under Mono: decoders, frames, the EXIF
// orientation, scaling and the JPEG encoder that the program's thumbnail code calls, doing the
// real work through System.Drawing (libgdiplus).
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions
    {
        None,
        PreservePixelFormat
    }

    public enum BitmapCacheOption
    {
        Default,
        OnDemand,
        OnLoad,
        None
    }

    public enum Rotation
    {
        Rotate0,
        Rotate90,
        Rotate180,
        Rotate270
    }

    /// <summary>
    /// 画像（System.Drawing のビットマップを保持する）
    /// </summary>
    public class BitmapSource
    {
        internal Bitmap Image { get; private set; }

        internal BitmapSource(Bitmap image)
        {
            Image = image;
        }

        public int PixelWidth { get { return Image.Width; } }

        public int PixelHeight { get { return Image.Height; } }
    }

    /// <summary>
    /// 画像のフレーム
    /// </summary>
    public sealed class BitmapFrame : BitmapSource
    {
        private readonly BitmapMetadata _Metadata;

        internal BitmapFrame(Bitmap image, BitmapMetadata metadata) : base(image)
        {
            _Metadata = metadata;
        }

        public BitmapMetadata Metadata { get { return _Metadata; } }

        /// <summary>
        /// The thumbnail and colorContexts arguments are ignored here, whereas WPF keeps them on
        /// the new frame. The frame also shares the source's Bitmap.
        /// </summary>
        public static BitmapFrame Create(BitmapSource source, BitmapSource thumbnail, BitmapMetadata metadata, object colorContexts)
        {
            return new BitmapFrame(source.Image, metadata);
        }
    }

    /// <summary>
    /// 画像のメタデータ（EXIFの向きだけを持つ）
    /// </summary>
    public sealed class BitmapMetadata
    {
        private const string QUERY_ORIENTATION = "/app1/ifd/exif:{ushort=274}";

        private readonly ushort? _Orientation;

        internal BitmapMetadata(ushort? orientation)
        {
            _Orientation = orientation;
        }

        public BitmapMetadata Clone()
        {
            return new BitmapMetadata(_Orientation);
        }

        /// <summary>
        /// Only the EXIF orientation query can return a value here. Any other query gives null,
        /// whereas WPF looks the query up in the image's full metadata.
        /// </summary>
        public object GetQuery(string query)
        {
            if (QUERY_ORIENTATION == query && _Orientation.HasValue)
            {
                return _Orientation.Value;
            }
            return null;
        }
    }

    /// <summary>
    /// 画像のデコーダ：ストリームを生成時に読み切る（一時ファイル経由）
    /// </summary>
    public abstract class BitmapDecoder
    {
        private const int PROPERTY_ORIENTATION = 0x0112;

        private readonly List<BitmapFrame> _Frames = new List<BitmapFrame>();

        /// <summary>
        /// Only one frame and only its orientation are read. WPF decoders expose every frame of a
        /// multi-frame GIF or TIFF. The create and cache options passed to the subclasses are
        /// ignored.
        /// </summary>
        protected BitmapDecoder(Stream bitmapStream)
        {
            // libgdiplus reads the EXIF properties only when it loads from a file.
            string tempPath = Path.GetTempFileName();
            try
            {
                using (FileStream temp = File.Create(tempPath))
                {
                    bitmapStream.CopyTo(temp);
                }
                using (Image decoded = Image.FromFile(tempPath))
                {
                    ushort? orientation = null;
                    if (0 <= Array.IndexOf(decoded.PropertyIdList, PROPERTY_ORIENTATION))
                    {
                        orientation = BitConverter.ToUInt16(decoded.GetPropertyItem(PROPERTY_ORIENTATION).Value, 0);
                    }
                    _Frames.Add(new BitmapFrame(new Bitmap(decoded), new BitmapMetadata(orientation)));
                }
            }
            finally
            {
                File.Delete(tempPath);
            }
        }

        public IList<BitmapFrame> Frames { get { return _Frames.AsReadOnly(); } }
    }

    public sealed class JpegBitmapDecoder : BitmapDecoder
    {
        public JpegBitmapDecoder(Stream bitmapStream, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption) : base(bitmapStream) { }
    }

    public sealed class BmpBitmapDecoder : BitmapDecoder
    {
        public BmpBitmapDecoder(Stream bitmapStream, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption) : base(bitmapStream) { }
    }

    public sealed class GifBitmapDecoder : BitmapDecoder
    {
        public GifBitmapDecoder(Stream bitmapStream, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption) : base(bitmapStream) { }
    }

    public sealed class PngBitmapDecoder : BitmapDecoder
    {
        public PngBitmapDecoder(Stream bitmapStream, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption) : base(bitmapStream) { }
    }

    public sealed class TiffBitmapDecoder : BitmapDecoder
    {
        public TiffBitmapDecoder(Stream bitmapStream, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption) : base(bitmapStream) { }
    }

    /// <summary>
    /// 変換（拡大縮小）を適用した画像
    /// </summary>
    public sealed class TransformedBitmap : BitmapSource
    {
        /// <summary>
        /// Only the transform's scale factors are applied here, whereas WPF's TransformedBitmap
        /// applies the whole transform, including rotation.
        /// </summary>
        public TransformedBitmap(BitmapSource source, Transform newTransform)
            : base(Scale(source.Image, newTransform.ScaleX, newTransform.ScaleY))
        {
        }

        private static Bitmap Scale(Bitmap source, double scaleX, double scaleY)
        {
            int width = Math.Max(1, (int)Math.Round(source.Width * scaleX));
            int height = Math.Max(1, (int)Math.Round(source.Height * scaleY));
            Bitmap scaled = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(scaled))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(source, 0, 0, width, height);
            }
            return scaled;
        }
    }

    /// <summary>
    /// JPEGエンコーダ：回転（時計回り）、次に反転を適用して保存する
    /// </summary>
    public sealed class JpegBitmapEncoder
    {
        private readonly List<BitmapFrame> _Frames = new List<BitmapFrame>();

        public IList<BitmapFrame> Frames { get { return _Frames; } }

        public Rotation Rotation { get; set; }

        public bool FlipHorizontal { get; set; }

        public bool FlipVertical { get; set; }

        public void Save(Stream stream)
        {
            using (Bitmap output = new Bitmap(_Frames[0].Image))
            {
                switch (Rotation)
                {
                    case Rotation.Rotate90:
                        output.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                    case Rotation.Rotate180:
                        output.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case Rotation.Rotate270:
                        output.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                }
                if (FlipHorizontal)
                {
                    output.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
                if (FlipVertical)
                {
                    output.RotateFlip(RotateFlipType.RotateNoneFlipY);
                }
                output.Save(stream, ImageFormat.Jpeg);
            }
        }
    }
}
