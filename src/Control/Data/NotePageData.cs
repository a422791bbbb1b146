/*
 * Holds one page's attachments and handwriting items, each in a dictionary keyed by its contents
 * id, plus the page number and three writing-file strings. Adding or updating an item first stamps
 * it with this page's number, and an item whose id is already stored replaces the stored one.
 * Single lookups return null for unknown ids.
 */
using System;
using System.Collections.Generic;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Log;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    [DataContract]
    public class NotePageData : AbstractData
    {
        #region NotePageData property
        [DataMember()]
        private string pageNo = "0";
        public string DDC_page_pageNo
        {
            get { return pageNo; }
            set { pageNo = value; }
        }

        /// <summary>
        /// Keyed by DDC_attach_contentsId as read when the attachment is added or updated.
        /// </summary>
        [DataMember()]
        private Dictionary<string, AttachmentPropertyData> attachments = new Dictionary<string, AttachmentPropertyData>();

        public int DDC_page_attachmentCount
        {
            get { return attachments.Count; }
        }

        public AttachmentPropertyData DDC_page_get_attach(string contentsId)
        {
            if (attachments.ContainsKey(contentsId))
            {
                return attachments[contentsId];
            }
            return null;
        }

        /// <summary>
        /// Unlike DDC_page_get_all_attachs, this returns a copied array of ids that does not change
        /// if attachments are added or removed later. With no attachments it returns an empty array
        /// rather than null.
        /// </summary>
        public ICollection<string> DDC_page_get_all_attache_contentIds()
        {
            if (attachments.Count == 0)
            {
                return new string[0];
            }
            string[] attaches = new string[attachments.Count];
            attachments.Keys.CopyTo(attaches, 0);
            return attaches;
        }

        /// <summary>
        /// Live view of the stored values in no defined order; it reflects later additions and
        /// removals.
        /// </summary>
        public ICollection<AttachmentPropertyData> DDC_page_get_all_attachs()
        {
            return attachments.Values;
        }

        /// <summary>
        /// The passed object is changed in place: its page number is overwritten with this page's.
        /// The stamp is set only here and in the update method, so renaming the page later leaves
        /// stored items holding the old number.
        /// </summary>
        public void DDC_page_add_attach(AttachmentPropertyData new_data)
        {
            // PageNoを設定
            new_data.DDC_attach_pageNo = DDC_page_pageNo;

            // Contents-IDからデータを取り出す。
            string new_contentsId = new_data.DDC_attach_contentsId;
            if (attachments.ContainsKey(new_contentsId))
            {
                // 元データがあるのでそれを上書きする
                attachments[new_contentsId] = new_data;
            }
            else
            {
                attachments.Add(new_contentsId, new_data);
            }
        }

        /// <summary>
        /// Matches by contents id only; an id that is not stored is ignored.
        /// </summary>
        public void DDC_page_remove_attach(AttachmentPropertyData del_data)
        {
            attachments.Remove(del_data.DDC_attach_contentsId);
        }

        /// <summary>
        /// Identical to DDC_page_add_attach; both insert or replace by contents id.
        /// </summary>
        public void DDC_page_update_attach(AttachmentPropertyData edit_data)
        {
            // PageNoを設定
            edit_data.DDC_attach_pageNo = DDC_page_pageNo;

            // Contents-IDからデータを取り出す。
            string new_contentsId = edit_data.DDC_attach_contentsId;
            if (attachments.ContainsKey(new_contentsId))
            {
                // 元データがあるのでそれを上書きする
                attachments[new_contentsId] = edit_data;
            }
            else
            {
                attachments.Add(new_contentsId, edit_data);
            }
        }

        public int DDC_page_handWritingCount
        {
            get
            {
                return handWritings.Count;
            }
        }

        /// <summary>
        /// Keyed by DDC_hand_handWritingContentsId and kept apart from attachments, so the same id
        /// can appear in both dictionaries.
        /// </summary>
        [DataMember()]
        private Dictionary<string, HandWritingData> handWritings = new Dictionary<string, HandWritingData>();

        public HandWritingData DDC_page_get_handWriting(string contentsId)
        {
            if (handWritings.ContainsKey(contentsId))
            {
                return handWritings[contentsId];
            }
            return null;
        }

        public ICollection<HandWritingData> DDC_page_all_get_handWritings()
        {
            return handWritings.Values;
        }

        /// <summary>
        /// Stamps the item with this page's number, then inserts it or replaces the item that has
        /// the same handwriting contents id.
        /// </summary>
        public void DDC_page_add_handWriting(HandWritingData new_data)
        {
            // PageNoを設定
            new_data.DDC_hand_pageNo = DDC_page_pageNo;

            // HandWriting-IDからデータを取り出す。
            string newContentsId = new_data.DDC_hand_handWritingContentsId;
            if (handWritings.ContainsKey(newContentsId))
            {
                // 元データがあるのでそれを上書きする
                handWritings[newContentsId] = new_data;
            }
            else
            {
                handWritings.Add(newContentsId, new_data);
            }
        }

        /// <summary>
        /// Only the argument's id is used; removing an id that is not stored does nothing.
        /// </summary>
        public void DDC_page_remove_handWriting(HandWritingData del_data)
        {
            handWritings.Remove(del_data.DDC_hand_handWritingContentsId);
        }

        public void DDC_page_update_handWriting(HandWritingData edit_data)
        {
            // PageNoを設定
            edit_data.DDC_hand_pageNo = DDC_page_pageNo;

            // Contents-IDからデータを取り出す。
            string writingContentsId = edit_data.DDC_hand_handWritingContentsId;
            if (handWritings.ContainsKey(writingContentsId))
            {
                //元データがあるのでそれを上書きする
                handWritings[writingContentsId] = edit_data;
            }
            else
            {
                handWritings.Add(writingContentsId, edit_data);
            }
        }

        /// <summary>
        /// These three writing-file values are plain fields; nothing in this class keeps them in
        /// step with the handWritings dictionary.
        /// </summary>
        [DataMember()]
        private string writingContentsId = "0";
        public string DDC_page_writingContentsId
        {
            get { return writingContentsId; }
            set { writingContentsId = value; }
        }

        [DataMember()]
        private string writingFileName = "";
        public string DDC_page_writingFileName
        {
            get { return writingFileName; }
            set { writingFileName = value; }
        }

        [DataMember()]
        private string writingFileType = "";
        public string DDC_page_writingFileType
        {
            get { return writingFileType; }
            set { writingFileType = value; }
        }
        #endregion
    }
}
