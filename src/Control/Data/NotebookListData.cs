/*
 * Describes one notebook in a list. It combines values such as ID, title, dates and page count
 * with fields marked for local management: sync status, thumbnail file name, kind and update date.
 * Thumbnail name and kind are assigned through AbstractData's SetProperty, while the remaining
 * setters write their fields directly. Four read-only flags each compare the kind with one
 * NotebookKind member; they have no field and are not serialized.
 */
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// ノート一覧詳細情報
    /// </summary>
    [DataContract]
    public class NotebookListData : AbstractData
    {
        #region プロパティ

        /// <summary>
        /// A new notebook starts as Unsynchronized, while notebookKind has no initializer and
        /// starts at the enum's zero value.
        /// </summary>
        [DataMember]
        private DDCCode.NotebookSyncStatus status = DDCCode.NotebookSyncStatus.Unsynchronized;  //ノートブック状態, 「ローカル管理用」
        [DataMember]
        private string thumbnailName = "";          // サムネイルファイル名,「ローカル管理用」
        [DataMember]
        private string notebookId = "0";            // ノートID
        [DataMember]
        private string notebookTitle = "";          // ノートブックタイトル
        [DataMember]
        private string createDate = "";             // 登録日時
        [DataMember]
        private string updateDate = "";             // 最終更新日時、「ローカル管理用」
        [DataMember]
        private DDCCode.NotebookKind notebookKind;  // ノートブック種別, 「ローカル管理用」
        /// <summary>
        /// pageCount has no initializer and starts at 0.
        /// </summary>
        [DataMember]
        private int pageCount;                      // 総ページ数
        /// <summary>
        /// Read, sync, creation and update dates are all kept as strings defaulting to ""; nothing
        /// here parses or orders them.
        /// </summary>
        [DataMember]
        private string readDate = "";               // 最終閲覧日時
        [DataMember]
        private string syncDate = "";               // 最終同期日時

        /// <summary>
        /// ノートブック状態
        /// </summary>
        public DDCCode.NotebookSyncStatus DDC_nlist_status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// サムネイルファイル名
        /// </summary>
        public string DDC_nlist_thumbnailName
        {
            get { return this.thumbnailName; }
            // Only thumbnailName and notebookKind go through SetProperty; assigning any other
            // property bypasses it.
            set { SetProperty<string>(ref this.thumbnailName, value); }
        }

        /// <summary>
        /// ノートブック種別
        /// </summary>
        public DDCCode.NotebookKind DDC_nlist_notebookKind
        {
            get { return this.notebookKind; }
            // Changing the kind changes all four flags below, since they are computed from it on
            // every read.
            set { SetProperty<DDCCode.NotebookKind>(ref this.notebookKind, value); }
        }

        /// <summary>
        /// 写真か
        /// </summary>
        public bool DDC_nlist_isPhoto
        {
            // True only while the kind equals NotebookKind.Photo; the other three flags test
            // Webclip, Memo and File the same way.
            get { return (DDCCode.NotebookKind.Photo == DDC_nlist_notebookKind); }
        }

        /// <summary>
        /// Webクリップか
        /// </summary>
        public bool DDC_nlist_isWebclip
        {
            get { return (DDCCode.NotebookKind.Webclip == DDC_nlist_notebookKind); }
        }

        /// <summary>
        /// メモか
        /// </summary>
        public bool DDC_nlist_isMemo
        {
            get { return (DDCCode.NotebookKind.Memo == DDC_nlist_notebookKind); }
        }

        /// <summary>
        /// ファイルか
        /// </summary>
        public bool DDC_nlist_isFile
        {
            get { return (DDCCode.NotebookKind.File == DDC_nlist_notebookKind); }
        }

        /// <summary>
        /// ノートブックID
        /// </summary>
        public string DDC_nlist_notebookId
        {
            get { return this.notebookId; }
            set { this.notebookId = value; }
        }

        /// <summary>
        /// ノートブック名
        /// </summary>
        public string DDC_nlist_notebookTitle
        {
            get { return this.notebookTitle; }
            set { this.notebookTitle = value; }
        }

        /// <summary>
        /// 総ページ数
        /// </summary>
        public int DDC_nlist_pageCount
        {
            // Negative page counts are accepted without a check.
            get { return this.pageCount; }
            set { this.pageCount = value; }
        }

        /// <summary>
        /// 登録日時
        /// </summary>
        public string DDC_nlist_createDate
        {
            get { return this.createDate; }
            set { this.createDate = value; }
        }

        /// <summary>
        /// 最終更新日時
        /// </summary>
        public string DDC_nlist_updateDate
        {
            get { return this.updateDate; }
            set { this.updateDate = value; }
        }

        /// <summary>
        /// 最終閲覧日時
        /// </summary>
        public string DDC_nlist_readDate
        {
            get { return this.readDate; }
            set { this.readDate = value; }
        }

        /// <summary>
        /// 最終同期日時
        /// </summary>
        public string DDC_nlist_syncDate
        {
            get { return this.syncDate; }
            set { this.syncDate = value; }
        }
        #endregion
    }
}
