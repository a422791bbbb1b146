/*
 * Carries the metadata of one attachment: its position (page, layer, contents ID), file name, type
 * and size, EXIF location and date data, and document-property text. Serialization works on the
 * private [DataMember] fields, and each settable property assigns its field directly instead of
 * going through SetProperty as AccountInfo does. The media type is the one value with no field: it
 * is recomputed from the file name on every read and is not serialized. Instances are filled in
 * property by property.
 */
using System;
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// 添付プロパティ情報
    /// </summary>
    [DataContract]
    public class AttachmentPropertyData : AbstractData
    {
        #region プロパティ

        /// <summary>
        /// Page and contents IDs are strings defaulting to "0", the same form the list classes use
        /// for IDs converted from JSON numbers.
        /// </summary>
        [DataMember]
        private string pageNo = "0";                    // ページ番号(0オリジン)
        [DataMember]
        private string contentsId = "0";                // コンテンツID
        [DataMember]
        private string fileName = "";                   // ファイル名
        [DataMember]
        private string fileType = "";                   // 拡張子
        /// <summary>
        /// contentsType has no initializer, so it starts at 0.
        /// </summary>
        [DataMember]
        private int contentsType;                       // コンテンツ種別
        /// <summary>
        /// File size is Int64, so sizes above 2147483647 bytes fit, unlike the int counts elsewhere
        /// in these classes.
        /// </summary>
        [DataMember]
        private Int64 fileSize = 0;                     // ファイルサイズ
        /// <summary>
        /// totalPage starts at 1 while pageNo starts at "0", so a fresh object describes page index
        /// 0 of a one-page attachment.
        /// </summary>
        [DataMember]
        private int totalPage = 1;                      // 総ページ数
        /// <summary>
        /// layerNo defaults to 0, as the handwriting data's layer number does.
        /// </summary>
        [DataMember]
        private int layerNo = 0;                        // レイヤーナンバー
        /// <summary>
        /// Kept as text; nothing in this class parses or validates it.
        /// </summary>
        [DataMember]
        private string timeStamp = "";                  // 日時ファイル生成日時(ミリ秒　64bit)
        /// <summary>
        /// The three EXIF coordinates are float, so they hold about seven significant digits, and a
        /// default 0 cannot be told apart from a real zero reading.
        /// </summary>
        [DataMember]
        private float exifLatitude = 0;                 // EXIF緯度
        [DataMember]
        private float exifLongitude = 0;                // EXIF経度
        [DataMember]
        private float exifAltitude = 0;                 // EXIF高度
        [DataMember]
        private int exifBaseAltitude = 0;               // EXIF高度基準
        /// <summary>
        /// GPS time, GPS version and photo date default to "" and are stored without parsing.
        /// </summary>
        [DataMember]
        private string exifGpsTimeStamp = "";           // EXIF GPS時刻
        [DataMember]
        private string exifGpsVersion = "";             // EXIF GPSバージョン
        [DataMember]
        private string exifPhotoDate = "";              // EXIF 撮影日時
        /// <summary>
        /// The document-property strings default to "" rather than null, as every string field here
        /// does.
        /// </summary>
        [DataMember]
        private string documentTitle = "";              // Document Properties タイトル
        [DataMember]
        private string documentSubTitle = "";           // Document Properties サブタイトル
        [DataMember]
        private string documentKeyword = "";            // Document Properties キーワード
        [DataMember]
        private string registUserName = "";             // 登録ユーザ名
        /// <summary>
        /// A plain flag that nothing inside this class reads; callers read and write it through
        /// DDC_attach_get_Property.
        /// </summary>
        [DataMember]
        private bool get_Property = false;              // get／setプロパティ識別フラグ

        /// <summary>
        /// get／setプロパティ識別フラグ
        /// </summary>
        public bool DDC_attach_get_Property
        {
            get { return get_Property; }
            set { this.get_Property = value; }
        }

        /// <summary>
        /// ページ番号
        /// </summary>
        public string DDC_attach_pageNo
        {
            // No check is made that the value is numeric.
            get { return this.pageNo; }
            set { this.pageNo = value; }
        }

        /// <summary>
        /// メディア・タイプ(MimeType)
        /// </summary>
        public Common.DDCCode.MimeType DDC_attach_mimeType
        {
            // Derived from DDC_attach_fileName through DDCCode.FileName2MimeType each time it is
            // read. The separate fileType field plays no part, and renaming the file changes the
            // result.
            get { return Common.DDCCode.FileName2MimeType(this.DDC_attach_fileName); }
        }

        /// <summary>
        /// コンテンツID
        /// </summary>
        public string DDC_attach_contentsId
        {
            get { return this.contentsId; }
            set { this.contentsId = value; }
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string DDC_attach_fileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        /// <summary>
        /// 拡張子
        /// </summary>
        public string DDC_attach_fileType
        {
            get { return this.fileType; }
            set { this.fileType = value; }
        }

        /// <summary>
        /// コンテンツ種別
        /// </summary>
        public int DDC_attach_contentsType
        {
            get { return this.contentsType; }
            set { this.contentsType = value; }
        }

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        public Int64 DDC_attach_fileSize
        {
            get { return this.fileSize; }
            set { this.fileSize = value; }
        }

        /// <summary>
        /// 総ページ数
        /// </summary>
        public int DDC_attach_totalPage
        {
            // Nothing ties totalPage to pageNo, so a page index beyond the total is accepted.
            get { return this.totalPage; }
            set { this.totalPage = value; }
        }

        /// <summary>
        /// レイヤーナンバー
        /// </summary>
        public int DDC_attach_layerNo
        {
            get { return this.layerNo; }
            set { this.layerNo = value; }
        }

        /// <summary>
        /// 日時ファイル生成日時
        /// </summary>
        public string DDC_attach_timeStamp
        {
            get { return this.timeStamp; }
            set { this.timeStamp = value; }
        }

        /// <summary>
        /// EXIF緯度
        /// </summary>
        public float DDC_attach_exifLatitude
        {
            get { return this.exifLatitude; }
            set { this.exifLatitude = value; }
        }

        /// <summary>
        /// EXIF経度
        /// </summary>
        public float DDC_attach_exifLongitude
        {
            get { return this.exifLongitude; }
            set { this.exifLongitude = value; }
        }

        /// <summary>
        /// EXIF高度
        /// </summary>
        public float DDC_attach_exifAltitude
        {
            get { return this.exifAltitude; }
            set { this.exifAltitude = value; }
        }

        /// <summary>
        /// EXIF高度基準
        /// </summary>
        public int DDC_attach_exifBaseAltitude
        {
            get { return this.exifBaseAltitude; }
            set { this.exifBaseAltitude = value; }
        }

        /// <summary>
        /// EXIF GPS時刻
        /// </summary>
        public string DDC_attach_exifGpsTimeStamp
        {
            get { return this.exifGpsTimeStamp; }
            set { this.exifGpsTimeStamp = value; }
        }

        /// <summary>
        /// EXIF GPSバージョン
        /// </summary>
        public string DDC_attach_exifGpsVersion
        {
            get { return this.exifGpsVersion; }
            set { this.exifGpsVersion = value; }
        }

        /// <summary>
        /// EXIF 撮影日時
        /// </summary>
        public string DDC_attach_exifPhotoDate
        {
            get { return this.exifPhotoDate; }
            set { this.exifPhotoDate = value; }
        }

        /// <summary>
        /// Document Properties タイトル
        /// </summary>
        public string DDC_attach_documentTitle
        {
            get { return this.documentTitle; }
            set { this.documentTitle = value; }
        }

        /// <summary>
        /// Document Properties サブタイトル
        /// </summary>
        public string DDC_attach_documentSubTitle
        {
            get { return this.documentSubTitle; }
            set { this.documentSubTitle = value; }
        }

        /// <summary>
        /// Document Properties キーワード
        /// </summary>
        public string DDC_attach_documentKeyword
        {
            get { return this.documentKeyword; }
            set { this.documentKeyword = value; }
        }

        /// <summary>
        /// 登録ユーザ名
        /// </summary>
        public string DDC_attach_registUserName
        {
            get { return this.registUserName; }
            set { this.registUserName = value; }
        }
        #endregion
    }
}
