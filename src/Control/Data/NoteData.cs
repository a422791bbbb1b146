/*
 * Holds one notebook's ids, title, sync date, its pages keyed by page number and a list of tag
 * ids, with each of these stored in a [DataMember] field. Page lookups return null for unknown
 * numbers. Adding or updating a page replaces any page already stored under the same number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using static Pelvitia.MyCloudBoard.Device.Desktop.Control.Common.DDCCode;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    [DataContract]
    public class NoteData : AbstractData
    {
        #region NoteData property

        [DataMember()]
        private string drawerId = "0";
        public string DDC_note_drawerId
        {
            get { return drawerId; }
            set { drawerId = value; }
        }

        [DataMember()]
        private string binderId = "0";
        public string DDC_note_binderId
        {
            get { return binderId; }
            set { binderId = value; }
        }

        [DataMember()]
        private string notebookId = "0";
        public string DDC_note_notebookId
        {
            get { return notebookId; }
            set { notebookId = value; }
        }

        [DataMember()]
        private string notebookTitle = "";
        public string DDC_note_notebookTitle
        {
            get { return notebookTitle; }
            // Only the title setter goes through the base class SetProperty; the other setters
            // here assign their field directly.
            set { SetProperty(ref notebookTitle, value); }
        }

        [DataMember()]
        private string syncDate = "";
        public string DDC_note_syncDate
        {
            get { return syncDate; }
            set { syncDate = value; }
        }

        /// <summary>
        /// Keyed by each page's DDC_page_pageNo as read when it is added or updated; changing a
        /// page's number afterwards does not move its entry.
        /// </summary>
        [DataMember()]
        private Dictionary<string, NotePageData> pageDatas = new Dictionary<string, NotePageData>();

        public int DDC_note_pageCount
        {
            get { return pageDatas.Count; }
        }

        /// <summary>
        /// Returns a sorted copy of the keys using the default string comparison, so numbers sort
        /// as text: keys "2" and "10" come back as "10", "2".
        /// </summary>
        public List<string> DDC_note_get_all_pageNo()
        {
            List<string> keyList = new List<string>(pageDatas.Keys);
            keyList.Sort();
            return keyList;
        }

        public NotePageData DDC_note_get_page(string pageNo)
        {
            if(pageDatas.ContainsKey(pageNo))
            {
                return pageDatas[pageNo];
            }
            return null;
        }

        /// <summary>
        /// Returns the dictionary's live value view, in no defined order, so it reflects pages
        /// added or removed after the call.
        /// </summary>
        public ICollection<NotePageData> DDC_note_get_all_pages()
        {
            return pageDatas.Values;
        }

        /// <summary>
        /// Works the same way as DDC_note_update_page: a page whose number is already stored
        /// replaces the old one, where Dictionary.Add alone would throw.
        /// </summary>
        public void DDC_note_add_page(NotePageData new_data)
        {
            string pageNo = new_data.DDC_page_pageNo;
            if(pageDatas.ContainsKey(pageNo))
            {
                pageDatas[pageNo] = new_data;
            }
            else
            {
                pageDatas.Add(pageNo, new_data);
            }
        }

        public void DDC_note_remove_page(NotePageData del_data)
        {
            // Only the argument's page number is used; an unknown number is ignored because
            // Dictionary.Remove just returns false.
            pageDatas.Remove(del_data.DDC_page_pageNo);
        }

        public void DDC_note_update_page(NotePageData edit_data)
        {
            string pageNo = edit_data.DDC_page_pageNo;
            if (pageDatas.ContainsKey(pageNo))
            {
                pageDatas[pageNo] = edit_data;
            }
            else
            {
                pageDatas.Add(pageNo, edit_data);
            }
        }

        [DataMember()]
        private List<string> noteTags = new List<string>();
        public int DDC_note_tagCount
        {
            get { return noteTags.Count; }
        }

        /// <summary>
        /// Exposes the list itself, so callers can add entries that bypass the duplicate check in
        /// DDC_note_add_tagid.
        /// </summary>
        public List<string> DDC_note_noteTags
        {
            get { return noteTags; }
        }

        public void DDC_note_add_tagid(string new_data)
        {
            if (!noteTags.Contains(new_data))
            {
                noteTags.Add(new_data);
            }
        }

        /// <summary>
        /// Removes every occurrence, not just the first: List.Remove drops one match per call, so
        /// the loop repeats until it finds none, covering duplicates added through
        /// DDC_note_noteTags.
        /// </summary>
        public void DDC_note_remove_tagid(string tagId)
        {
            while(noteTags.Remove(tagId));
        }
        #endregion
    }
}
