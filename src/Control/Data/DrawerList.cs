/*
 * Holds a set of drawers keyed by drawer ID, plus a storage-usage figure. ValueOf reads
 * "storageUsage" and the "drawer" array from JSON and upserts one DrawerListData per element.
 * Adding and updating share the same replace-or-insert logic, so duplicate IDs keep the last
 * record. Lookups by unknown ID return null.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// ドロワー一覧情報
    /// </summary>
    [DataContract]
    public class DrawerList : AbstractData
    {
        #region プロパティ

        [DataMember]
        private int storageUsage = 0;                                               //ストレージ使用量
        /// <summary>
        /// Keys are taken from DDC_dlist_drawerId at insertion, so a drawer whose ID is changed
        /// afterwards stays under its old key.
        /// </summary>
        [DataMember]
        private Dictionary<string, DrawerListData> drawers 
            = new Dictionary<string, DrawerListData>();                             // ドロワー情報集合

        /// <summary>
        /// ドロワー件数
        /// </summary>
        public int DDC_dlist_drawerCount
        {
            // Counts distinct drawer IDs, which can be fewer than the JSON array length when IDs
            // repeat.
            get { return this.drawers.Count; }
        }

        /// <summary>
        /// ストレージ使用量
        /// </summary>
        public int DDC_dlist_storageUsage
        {
            get { return this.storageUsage; }
            set { this.storageUsage = value; }
        }

        /// <summary>
        /// ドロワー一覧情報所得
        /// </summary>
        /// <param name="drawerId">ドロワーＩＤ</param>
        /// <returns>ドロワー情報</returns>
        public DrawerListData DDC_dlist_get_drawer(string drawerId)
        {
            // A null drawerId makes ContainsKey throw ArgumentNullException.
            if (drawers.ContainsKey(drawerId))
            {
                return drawers[drawerId];
            }
            return null;
        }

        /// <summary>
        /// ドロワー一覧情報取得
        /// </summary>
        /// <returns>全ドロワー情報</returns>
        public ICollection<DrawerListData> DDC_dlist_get_all_drawers()
        {
            // Returns the dictionary's live Values view, not a copy; modifying the list while
            // enumerating it throws InvalidOperationException.
            return drawers.Values;
        }

        /// <summary>
        /// ドロワー情報追加
        /// </summary>
        /// <param name="new_data">追加するドロワー情報</param>
        public void DDC_dlist_add_drawer(DrawerListData new_data)
        {
            string strkey = new_data.DDC_dlist_drawerId;
            if (drawers.ContainsKey(strkey))
            {
                // 既存レコードなので上書きする
                drawers[strkey] = new_data;
            }
            else
            {
                drawers.Add(strkey, new_data);
            }
        }

        /// <summary>
        /// ドロワー一覧情報削除
        /// </summary>
        /// <param name="del_data">削除するドロワー情報</param>
        public void DDC_dlist_remove_drawer(DrawerListData del_data)
        {
            // Only the ID of del_data matters: any object with the same ID removes the stored
            // entry, and an unknown ID is ignored.
            drawers.Remove(del_data.DDC_dlist_drawerId);
        }

        /// <summary>
        /// ドロワー情報集合を更新する
        /// </summary>
        /// <param name="edit_data">再登録用ドロワー情報</param>
        public void DDC_dlist_update_drawer(DrawerListData edit_data)
        {
            // Behaves exactly like DDC_dlist_add_drawer: it replaces the entry when the ID exists
            // and inserts otherwise.
            string strkey = edit_data.DDC_dlist_drawerId;

            if (drawers.ContainsKey(strkey))
            {
                // 既存レコードなので上書きする
                drawers[strkey] = edit_data;
            }
            else
            {
                drawers.Add(strkey, edit_data);
            }
        }

        /// <summary>
        /// ドロワー一覧情報データ創生
        /// </summary>
        /// <param name="jsonData">JSONデータ</param>
        /// <returns>ドロワー一覧情報データ</returns>
        public static DrawerList ValueOf(JsonObject jsonData)
        {
            DrawerList item = new DrawerList();

            // A figure larger than Int32.MaxValue is clamped to it, and an absent one becomes 0.
            item.DDC_dlist_storageUsage = JsonUtility.GetNamedInt32(jsonData, "storageUsage", 0);

            // No array (from a null parent or a failed lookup) means no drawers are added.
            JsonArray jsonDrawers = JsonUtility.GetNamedArray(jsonData, "drawer");
            if (null != jsonDrawers)
            {
                int count = jsonDrawers.Count;
                for (int i = 0; i < count; i++)
                {
                    JsonObject jsonDrawer = jsonDrawers.GetObjectAt((UInt32)i);
                    // Each element is parsed on its own; two elements that both lack drawerId
                    // share key "0", and the second replaces the first.
                    DrawerListData newDrawerListData = DrawerListData.ValueOf(jsonDrawer);
                    item.DDC_dlist_add_drawer(newDrawerListData);
                }
            }

            return item;
        }
        #endregion
    }
}
