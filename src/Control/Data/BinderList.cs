/*
 * Holds the binders of one drawer, keyed by binder ID, together with that drawer's ID. ValueOf
 * reads the drawer ID and the "binder" array from JSON, turns each element into a BinderListData
 * and inserts it with DDC_blist_add_binder. Adding and updating are the same upsert, so each ID
 * appears once and a later record replaces an earlier one. Lookups return null for unknown IDs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// バインダー一覧情報
    /// </summary>
    [DataContract]
    public class BinderList : AbstractData
    {
        #region プロパティ

        [DataMember]
        private string drawerId = "0";                                  // ドロワーID
        /// <summary>
        /// Keys are the BinderListData ID strings, so the dictionary holds one entry per ID.
        /// </summary>
        [DataMember]
        private Dictionary<string, BinderListData> binders = new Dictionary<string, BinderListData>();    // バインダー情報集合

        /// <summary>
        /// ドロワーID
        /// </summary>
        public string DDC_blist_drawerId
        {
            get { return this.drawerId; }
            set { this.drawerId = value; }
        }

        /// <summary>
        /// フォルダ件数
        /// </summary>
        public int DDC_blist_binderCount
        {
            // Counts distinct IDs, not JSON elements: an array with IDs 5, 5 and 7 gives 2.
            get { return this.binders.Count; }
        }

        /// <summary>
        /// バインダー一覧情報所得
        /// </summary>
        /// <param name="binderId">バインダーID</param>
        /// <returns>バインダー情報</returns>
        public BinderListData DDC_note_get_binder(string binderId)
        {
            // ContainsKey throws ArgumentNullException for a null ID, so callers must pass a
            // non-null key.
            if(binders.ContainsKey(binderId))
            {
                return binders[binderId];
            }
            return null;
        }

        /// <summary>
        /// バインダー一覧情報取得
        /// </summary>
        /// <returns>全バインダー情報</returns>
        public ICollection<BinderListData> DDC_note_get_all_binders()
        {
            // The dictionary's live Values view is returned, so later adds or removes show through
            // it, and changing the list while enumerating it throws.
            return binders.Values;
        }

        /// <summary>
        /// バインダー情報追加
        /// </summary>
        /// <param name="new_data">追加するバインダー情報</param>
        public void DDC_blist_add_binder(BinderListData new_data)
        {
            string binderId = new_data.DDC_blist_binderId;
            if (binders.ContainsKey(binderId))
            {
                // 既存レコードなので上書きする
                binders[binderId] = new_data;
            }
            else
            {
                binders.Add(binderId, new_data);
            }
        }

        /// <summary>
        /// バインダー一覧情報削除
        /// </summary>
        /// <param name="del_data">削除するバインダー情報</param>
        public void DDC_blist_remove_binder(BinderListData del_data)
        {
            // Removal uses only the ID of the passed object; an unknown ID leaves the dictionary
            // unchanged.
            binders.Remove(del_data.DDC_blist_binderId);
        }

        /// <summary>
        /// フォルダ情報集合をバインダー情報集合に上書きする
        /// </summary>
        /// <param name="edit_data">再登録用バインダー情報</param>
        public void DDC_blist_update_binder(BinderListData edit_data)
        {
            string binderId = edit_data.DDC_blist_binderId;

            if (binders.ContainsKey(binderId))
            {
                // 既存レコードなので上書きする
                binders[binderId] = edit_data;
            }
            else
            {
                binders.Add(binderId, edit_data);
            }
        }

        /// <summary>
        /// バインダー一覧情報データ創生
        /// </summary>
        /// <param name="jsonData">JSONデータ</param>
        /// <returns>バインダー一覧情報データ</returns>
        public static BinderList ValueOf(JsonObject jsonData)
        {
            BinderList item = new BinderList();

            // The drawer ID is read as a number and stored as its decimal string, or "0" when
            // absent.
            item.DDC_blist_drawerId = JsonUtility.GetNamedLong(jsonData, "drawerId", 0).ToString();

            JsonArray jsonBinders = JsonUtility.GetNamedArray(jsonData, "binder");
            // A null array (from a null parent or a failed lookup) leaves the list empty.
            if (null != jsonBinders)
            {
                int count = jsonBinders.Count;
                for (int i = 0; i < count; i++)
                {
                    JsonObject jsonBinder = jsonBinders.GetObjectAt((UInt32)i);
                    // Elements without a binderId all map to "0" and overwrite one another.
                    BinderListData newBinderListData = BinderListData.ValueOf(jsonBinder);
                    item.DDC_blist_add_binder(newBinderListData);
                }
            }

            return item;
        }
        #endregion
    }
}
