/*
 * Describes one binder: its ID, title, creation and update dates, notebook count and total pages.
 * Properties assign the private [DataMember] fields directly. ValueOf builds an instance from one
 * JSON element of a binder list, converting the numeric ID to a string and replacing missing
 * strings with "" and missing counts with 0.
 */
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// バインダー情報
    /// </summary>
    [DataContract]
    public class BinderListData : AbstractData
    {
        #region プロパティ

        [DataMember]
        private string binderId = "0";                  //バインダーID
        [DataMember]
        private string binderTitle = "";                //バインダータイトル
        /// <summary>
        /// Dates are stored as the text received; no parsing or format check happens here.
        /// </summary>
        [DataMember]
        private string createDate = "";                 //登録日時
        [DataMember]
        private string updateDate = "";                 //最終更新日時
        /// <summary>
        /// notebookCount and totalPageNum have no initializer and start at 0.
        /// </summary>
        [DataMember]
        private int notebookCount;                      //ノート件数
        [DataMember]
        private int totalPageNum;                       //総ページ数

        /// <summary>
        /// バインダーID
        /// </summary>
        public string DDC_blist_binderId
        {
            get { return this.binderId; }
            set { this.binderId = value; }
        }

        /// <summary>
        /// バインダータイトル
        /// </summary>
        public string DDC_blist_binderTitle
        {
            get { return this.binderTitle; }
            set { this.binderTitle = value; }
        }

        /// <summary>
        /// 登録日時
        /// </summary>
        public string DDC_blist_createDate
        {
            get { return this.createDate; }
            set { this.createDate = value; }
        }

        /// <summary>
        /// 最終更新日時
        /// </summary>
        public string DDC_blist_updateDate
        {
            get { return this.updateDate; }
            set { this.updateDate = value; }
        }

        /// <summary>
        /// ノート件数
        /// </summary>
        public int DDC_blist_notebookCount
        {
            get { return this.notebookCount; }
            set { this.notebookCount = value; }
        }

        /// <summary>
        /// 総ページ数
        /// </summary>
        public int DDC_blist_totalPageNum
        {
            get { return this.totalPageNum; }
            set { this.totalPageNum = value; }
        }
        #endregion

        /// <summary>
        /// バインダー情報データ創生
        /// </summary>
        /// <param name="jsonData">JSONデータ</param>
        /// <returns>バインダー情報データ</returns>
        public static BinderListData ValueOf(JsonObject jsonData)
        {
            // Called once per array element from BinderList.ValueOf. A null jsonData yields ID
            // "0", empty strings and zero counts.
            BinderListData item = new BinderListData();

            // The ID is read as Int64, so 9007 becomes "9007"; this string is the key BinderList
            // files the binder under.
            item.DDC_blist_binderId = JsonUtility.GetNamedLong(jsonData, "binderId", 0).ToString();
            item.DDC_blist_binderTitle = JsonUtility.GetNamedString(jsonData, "binderTitle");
            // Null titles and dates become "" so that the string fields keep their non-null
            // defaults.
            if (null == item.DDC_blist_binderTitle)
            {
                item.DDC_blist_binderTitle = "";
            }
            item.DDC_blist_createDate = JsonUtility.GetNamedString(jsonData, "createDate");
            if (null == item.DDC_blist_createDate)
            {
                item.DDC_blist_createDate = "";
            }
            item.DDC_blist_updateDate = JsonUtility.GetNamedString(jsonData, "updateDate");
            if (null == item.DDC_blist_updateDate)
            {
                item.DDC_blist_updateDate = "";
            }
            // Counts saturate at the int range through GetNamedInt32 and fall back to 0 when
            // absent.
            item.DDC_blist_notebookCount = JsonUtility.GetNamedInt32(jsonData, "notebookCount", 0);
            item.DDC_blist_totalPageNum = JsonUtility.GetNamedInt32(jsonData, "totalPageNum", 0);
            return item;
        }
    }
}
