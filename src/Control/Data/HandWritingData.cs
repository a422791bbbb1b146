/*
 * Carries the page number, contents ID, layer number, file name and extension of one piece of
 * handwriting. Each property assigns its private [DataMember] field directly with no conversion or
 * validation.
 */
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// 手書きプロパティ情報
    /// </summary>
    [DataContract]
    public class HandWritingData : AbstractData
    {
        #region プロパティ

        /// <summary>
        /// The page number is a string defaulting to "0", like the attachment data's page number,
        /// while the layer number is an int.
        /// </summary>
        [DataMember]
        private string pageNo = "0";                                // ページ番号(0オリジン)
        [DataMember]
        private string handWritingContentsId = "0";                 // 手書きコンテンツID
        [DataMember]
        private int layerNo = 0;                                    // レイヤーナンバー
        /// <summary>
        /// File name and extension are stored separately and default to ""; nothing here keeps them
        /// consistent.
        /// </summary>
        [DataMember]
        private string handWritingFileName = "";                    // 手書きファイル名
        [DataMember]
        private string handWritingFileType = "";                    // 手書きファイル拡張子

        /// <summary>
        /// ページ番号
        /// </summary>
        public string DDC_hand_pageNo
        {
            get { return this.pageNo; }
            set { this.pageNo = value; }
        }

        /// <summary>
        /// 手書きコンテンツID
        /// </summary>
        public string DDC_hand_handWritingContentsId
        {
            // Any string is accepted; nothing checks that it is numeric.
            get { return this.handWritingContentsId; }
            set { this.handWritingContentsId = value; }
        }

        /// <summary>
        /// レイヤーナンバー
        /// </summary>
        public int DDC_hand_layerNo
        {
            get { return this.layerNo; }
            set { this.layerNo = value; }
        }

        /// <summary>
        /// 手書きファイル名
        /// </summary>
        public string DDC_hand_handWritingFileName
        {
            get { return this.handWritingFileName; }
            set { this.handWritingFileName = value; }
        }

        /// <summary>
        /// 手書きファイル拡張子
        /// </summary>
        public string DDC_hand_handWritingFileType
        {
            get { return this.handWritingFileType; }
            set { this.handWritingFileType = value; }
        }
        #endregion
    }
}
