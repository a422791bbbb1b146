/*
 * Creates JPEG thumbnails for image attachments inside a note's cache folder. CreateThumbnailFile
 * gets a new file name from CacheDirectoryAccesor and passes it to CreateThumbnail.
 * CreateThumbnail decodes the first frame of a JPEG, BMP, GIF, PNG or TIFF source and scales it so
 * the shorter side fits THUMBNAIL_IMG_SIZE and the longer side stays within 1024 pixels. For JPEG
 * sources it reads the EXIF orientation and applies it as an encoder rotation or flip. The encoded
 * bytes are written to the new file. Unsupported types and any failure give null instead of an
 * exception, and a partly created file is deleted where possible.
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Common
{
    /**
     * サムネールの取得・作成を行う
     */
    public static class ImageControl
    {
        /// <summary>
        /// 添付ファイルのサムネイルファイルを作成
        /// </summary>
        /// <param name="noteDir">対象のノートのキャッシュカレントパス</param>
        /// <param name="srcFile">対象とする画像ファイル</param>
        public static StorageFile CreateThumbnailFile(StorageFolder noteDir, StorageFile srcFile)
        {
            //サムネイルを作成
            string thumbFileName = CacheDirectoryAccesor.CreateThumbnailFileName();
            // Null comes back for unsupported types or on any failure, so the caller must check
            // the result.
            var thumbFile = CreateThumbnail(srcFile, noteDir, thumbFileName);
            return thumbFile;
        }

        /// <summary>
        /// 画像のExif情報から向きを取得
        /// </summary>
        /// <param name="metadata">画像のメタデータ</param>
        /// <returns>画像の回転方向</returns>
        private static PhotoOrientation GetExifOrientation(BitmapMetadata metadata)
        {
            // An image without the orientation entry stays Unspecified. The entry's text is parsed
            // as this enum, so a number outside 0 to 8 still parses and is later ignored by the
            // default branch of the orientation switch. Non-numeric text throws, which the
            // caller's catch absorbs.
            PhotoOrientation ret = PhotoOrientation.Unspecified;
            object ob = metadata.GetQuery("/app1/ifd/exif:{ushort=274}");
            if( null != ob )
            {
                ret = (PhotoOrientation)Enum.Parse(typeof(PhotoOrientation), ob.ToString());
            }

            return ret;
        }

        /// <summary>
        /// 画像ファイルからサムネールを作る
        /// </summary>
        /// <remarks>
        /// 縦あるいは横のどちらか大きい場合に、小さい方の解像度制限を満たす
        /// 大きい方の長さはアスペクト比を保ちつつ、縮小する
        /// 作成するファイル形式はjpeg
        /// </remarks>
        /// <param name="sourceFile">サムネイル元ファイル</param>
        /// <param name="destFolder">作成先フォルダ</param>
        /// <param name="destName">作成ファイル名</param>
        /// <returns>新規作成したサムネール</returns>
        private static StorageFile CreateThumbnail(StorageFile sourceFile, StorageFolder destFolder, string destName)
        {
            // result stays null until the destination file is created, which the cleanup after the
            // catch depends on.
            StorageFile result = null;
            Exception ex = null;

            // 種類を取得（すでにAPP上でチェック済みだが、後を簡潔にするため再度取得）
            DDCCode.MimeType mimiType = DDCCode.FileName2MimeType(sourceFile.Name);

            try
            {
                // The source is opened read-only and kept open throughout. BitmapCacheOption.None
                // lets the decoder read pixel data from the stream on demand, including during
                // encoding.
                using (Stream copyStream = File.Open(sourceFile.Path, FileMode.Open, FileAccess.Read))
                {
                    BitmapDecoder decoder;
                    PhotoOrientation orientation = PhotoOrientation.Unspecified;
                    switch (mimiType)
                    {
                        case DDCCode.MimeType.JPEG:
                            {
                                // Only JPEG sources have their orientation read. A frame whose
                                // metadata is not BitmapMetadata keeps Unspecified.
                                decoder = new JpegBitmapDecoder(copyStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);

                                var metadata = decoder.Frames[0].Metadata.Clone() as BitmapMetadata;
                                if (null != metadata)
                                {
                                    orientation = GetExifOrientation(metadata);
                                }
                            }
                            break;
                        case DDCCode.MimeType.BMP:
                            decoder = new BmpBitmapDecoder(copyStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                            break;
                        case DDCCode.MimeType.GIF:
                            decoder = new GifBitmapDecoder(copyStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                            break;
                        case DDCCode.MimeType.PNG:
                            decoder = new PngBitmapDecoder(copyStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                            break;
                       case DDCCode.MimeType.TIFF:
                            decoder = new TiffBitmapDecoder(copyStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                            break;
                        default:
                            // Any other type, including JPEG2K, returns null here, before a
                            // destination file exists, so there is nothing to delete.
                            return null;
                    } //switch

                    //サムネイル作成
                    int height = decoder.Frames[0].PixelHeight;
                    int width = decoder.Frames[0].PixelWidth;

                    //縦横で大きい方と小さい方を決定（同じ長さならどちらでもよい）
                    int sideLong; //長い方の解像度
                    int sideShort; //短い方の解像度
                    // Equal sides take the else branch, which gives the same result either way.
                    if ( width < height)
                    {
                        sideLong = height;
                        sideShort = width;
                    }
                    else
                    {
                        sideLong = width;
                        sideShort = height;
                    }

                    //サムネイル作成比率を算出
                    //短い方のサイド
                    double rate = 0;
                    // The short side decides first. For 4000×3000, rate = 450/3000 = 0.15, and the
                    // long side becomes 600, within 1024, giving 600×450. A 6000×1000 panorama
                    // first gets 0.45, but 6000×0.45 = 2700 exceeds 1024, so rate becomes
                    // 1024/6000 ≈ 0.171, giving about 1024×171. A short side of 450 or less starts
                    // at rate 1, so images are never enlarged.
                    if (DDCCode.THUMBNAIL_IMG_SIZE >= sideShort)
                    {
                        rate = 1;
                    }
                    else
                    {
                        rate = (double)DDCCode.THUMBNAIL_IMG_SIZE / (double)sideShort;
                    }
                    //長い方のサイド
                    if (1024 < (rate * sideLong))
                    {
                        rate = (double)1024 / (double)sideLong;
                    }

                    //作成先のファイル
                    result = destFolder.CreateFileAsync(destName, CreationCollisionOption.ReplaceExisting);

                    //サムネール用のエンコーダを作る
                    JpegBitmapEncoder encBmp = new JpegBitmapEncoder();
                    var transformGroup = new TransformGroup();
                    // A scale is added only when shrinking. At rate 1 the decoded frame is passed
                    // on unscaled and only re-encoded as JPEG.
                    if (1 > rate)
                    {
                        transformGroup.Children.Add(new ScaleTransform(rate, rate));
                    }

                    BitmapSource thumbSource;
                    if (0 == transformGroup.Children.Count)
                    {
                        thumbSource = decoder.Frames[0] as BitmapSource;
                    }
                    else
                    {
                        thumbSource = new TransformedBitmap(decoder.Frames[0], transformGroup);

                    }

                    // The frame is created without metadata, so the EXIF orientation entry is not
                    // copied into the thumbnail. The rotation and flips set below are applied by
                    // the encoder instead.
                    encBmp.Frames.Add(BitmapFrame.Create(thumbSource, null, null, null));

                    // Each handled EXIF value sets an encoder rotation, a flip or both.
                    // Unspecified, Normal and any other value leave the image as decoded.
                    switch (orientation)
                    {
                        case PhotoOrientation.FlipHorizontal:
                            encBmp.FlipHorizontal = true;
                            break;
                        case PhotoOrientation.Rotate270:
                            encBmp.Rotation = Rotation.Rotate90;
                            break;
                        case PhotoOrientation.Transverse:
                            encBmp.Rotation = Rotation.Rotate90;
                            encBmp.FlipHorizontal = true;
                            break;
                        case PhotoOrientation.Rotate180:
                            encBmp.Rotation = Rotation.Rotate180;
                            break;
                        case PhotoOrientation.FlipVertical:
                            encBmp.FlipVertical = true;
                            break;
                        case PhotoOrientation.Rotate90:
                            encBmp.Rotation = Rotation.Rotate270;
                            break;
                        case PhotoOrientation.Transpose:
                            encBmp.Rotation = Rotation.Rotate270;
                            encBmp.FlipHorizontal = true;
                            break;
                        case PhotoOrientation.Unspecified:
                        case PhotoOrientation.Normal:
                        default:
                            break;
                    }


                    //保存
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        // The JPEG is encoded fully into memory first, then written to
                        // result.Path. FileMode.Create truncates whatever that file held before.
                        encBmp.Save(memStream);
                        memStream.Seek(0, SeekOrigin.Begin);

                        using (FileStream strWrite = new FileStream(result.Path, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buf = new byte[memStream.Length];
                            memStream.Read(buf, 0, (int)memStream.Length);
                            strWrite.Write(buf, 0, buf.Length);
                            strWrite.Flush();
                        }
                    }
                } //using
            }
            catch (Exception e)
            {
                // Any exception from decoding, metadata parsing, file creation or writing is
                // captured here instead of propagating.
                ex = e;
            }

            //発生した例外は上位階層に投げずに処理を続行
            if (null != ex)
            {
                try
                {
                    // Deletes the partly written destination. If the failure happened before the
                    // file was created, result is null, and the resulting exception is swallowed
                    // by the empty catch, as is any failure of the delete itself.
                    result.DeleteAsync(StorageDeleteOption.PermanentDelete);
                }
                catch { }

                result = null;
            }

            return result;
        }

        /// <summary>
        /// Numbered like EXIF orientation values, so GetExifOrientation can parse the entry's text
        /// straight into it. ImageControl uses this enum rather than DDCCode.PhotoOrientation.
        /// </summary>
        public enum PhotoOrientation : ushort
        {
            Unspecified = 0, //未設定
            Normal = 1, // 0
            FlipHorizontal = 2, // 180°回転+水平フリップ
            Rotate180 = 3, // 180°回転
            FlipVertical = 4, // 垂直フリップ
            Transpose = 5, // 反時計回り90°回転＋垂直フリップ
            Rotate270 = 6, // 反時計回り90°回転
            Transverse = 7, // 時計回り90°回転＋垂直フリップ
            Rotate90 = 8, // 時計回り90°回転
        };


    } //class ImageControl
} //ns Control
