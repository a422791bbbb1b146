/*
 * Describes one drawer: its ID, write permission, title, dates, binder count and shared flag.
 * ValueOf builds it from one JSON element of the drawer list. The permission and shared attributes
 * arrive as numbers and are collapsed into two-valued DDCCode enums, with zero mapping to one
 * member and any other value to the other. Properties assign the private [DataMember] fields
 * directly.
 */
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// ドロワー一覧詳細情報
    /// </summary>
    [DataContract]
    public class DrawerListData : AbstractData
    {
        #region プロパティ

        [DataMember]
        private string drawerId = "0";                                          //ドロワーID
        /// <summary>
        /// The two enum fields have no initializer, so a new object holds each enum's zero value
        /// until ValueOf or a setter assigns one.
        /// </summary>
        [DataMember]
        private DDCCode.DrawerWritingPermFlag permission;                       //権限
        [DataMember]
        private string drawerTitle = "";                                        //ドロワー名
        [DataMember]
        private string createDate = "";                                         //登録日時
        [DataMember]
        private string updateDate = "";                                         //最終更新日時
        /// <summary>
        /// binderCount is read from JSON on its own and is not tied to any BinderList's actual
        /// count.
        /// </summary>
        [DataMember]
        private int binderCount;                                                //バインダー件数
        [DataMember]
        private DDCCode.DrawerSharedFlag sharedFlg;                             //共有フラグ

        /// <summary>
        /// ドロワーID
        /// </summary>
        public string DDC_dlist_drawerId
        {
            get { return this.drawerId; }
            set { this.drawerId = value; }
        }

        /// <summary>
        /// 権限
        /// </summary>
        public DDCCode.DrawerWritingPermFlag DDC_dlist_permission
        {
            get { return this.permission; }
            set { this.permission = value; }
        }

        /// <summary>
        /// ドロワー名
        /// </summary>
        public string DDC_dlist_drawerTitle
        {
            get { return this.drawerTitle; }
            set { this.drawerTitle = value; }
        }

        /// <summary>
        /// 登録日時
        /// </summary>
        public string DDC_dlist_createDate
        {
            get { return this.createDate; }
            set { this.createDate = value; }
        }

        /// <summary>
        /// 最終更新日時
        /// </summary>
        public string DDC_dlist_updateDate
        {
            get { return this.updateDate; }
            set { this.updateDate = value; }
        }

        /// <summary>
        /// バインダー件数
        /// </summary>
        public int DDC_dlist_binderCount
        {
            get { return this.binderCount; }
            set { this.binderCount = value; }
        }

        /// <summary>
        /// 共有フラグ
        /// </summary>
        public DDCCode.DrawerSharedFlag DDC_dlist_sharedFlg
        {
            get { return this.sharedFlg; }
            set { this.sharedFlg = value; }
        }
        #endregion

        /// <summary>
        /// ドロワー一覧情報データ創生
        /// </summary>
        /// <param name="jsonData">JSONデータ</param>
        /// <returns>ドロワー一覧情報データ</returns>
        public static DrawerListData ValueOf(JsonObject jsonData)
        {
            // A null jsonData still gives a complete object: ID "0", NonWritable, NonShared, empty
            // strings and a count of 0.
            DrawerListData item = new DrawerListData();

            // The numeric ID becomes its decimal string, or "0" when absent; this string is the
            // key DrawerList files the drawer under.
            item.DDC_dlist_drawerId = JsonUtility.GetNamedLong(jsonData, "drawerId", 0).ToString();

            // Only zero means non-writable, so 1, 2 or -1 all become Writable. Because
            // GetNamedInt32 truncates first, 0.5 reads as 0 and is NonWritable while 1.5 is
            // Writable, and a missing attribute also counts as NonWritable.
            int jsonVal = JsonUtility.GetNamedInt32(jsonData, "permission", 0);
            if (0 == jsonVal)
            {
                item.DDC_dlist_permission = DDCCode.DrawerWritingPermFlag.NonWritable;
            }
            else
            {
                item.DDC_dlist_permission = DDCCode.DrawerWritingPermFlag.Writable;
            }
            // Null strings become "" to keep the fields non-null.
            item.DDC_dlist_drawerTitle = JsonUtility.GetNamedString(jsonData, "drawerTitle");
            if (null == item.DDC_dlist_drawerTitle)
            {
                item.DDC_dlist_drawerTitle = "";
            }
            item.DDC_dlist_createDate = JsonUtility.GetNamedString(jsonData, "createDate");
            if (null == item.DDC_dlist_createDate)
            {
                item.DDC_dlist_createDate = "";
            }
            item.DDC_dlist_updateDate = JsonUtility.GetNamedString(jsonData, "updateDate");
            if (null == item.DDC_dlist_updateDate)
            {
                item.DDC_dlist_updateDate = "";
            }
            // binderCount is clamped to the int range and defaults to 0.
            item.DDC_dlist_binderCount = JsonUtility.GetNamedInt32(jsonData, "binderCount", 0);
            // The same zero/non-zero rule sets the shared flag, reusing jsonVal; a missing
            // sharedFlg yields NonShared.
            jsonVal = JsonUtility.GetNamedInt32(jsonData, "sharedFlg", 0);
            if (0 == jsonVal)
            {
                item.DDC_dlist_sharedFlg = DDCCode.DrawerSharedFlag.NonShared;
            }
            else
            {
                item.DDC_dlist_sharedFlg = DDCCode.DrawerSharedFlag.Shared;
            }
            return item;
        }
    }
}
