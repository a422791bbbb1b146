/*
 * Describes one tag as a data-contract record: a sync status, an id, display text, and creation
 * and update dates.
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using System.Runtime.Serialization;
using static Pelvitia.MyCloudBoard.Device.Desktop.Control.Common.DDCCode;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    [DataContract]
    public class TagListData : AbstractData
    {
        #region TagListData property
        /// <summary>
        /// A newly constructed instance starts as TagSyncStatus.Unsynchronized, with id "0" and
        /// empty text and dates.
        /// </summary>
        [DataMember()]
        private TagSyncStatus status = TagSyncStatus.Unsynchronized;
        public TagSyncStatus DDC_tlist_status
        {
            get { return status; }
            set { status = value; }
        }

        [DataMember()]
        private string tagId = "0";
        public string DDC_tlist_tagId
        {
            get { return tagId; }
            set { tagId = value; }
        }

        [DataMember()]
        private string tagText = "";
        public string DDC_tlist_tagText
        {
            get { return tagText; }
            set { tagText = value; }
        }

        /// <summary>
        /// Dates are kept as plain strings; no format is checked or parsed here, so whatever a
        /// caller sets is serialized as it is.
        /// </summary>
        [DataMember()]
        private string createDate = "";
        public string DDC_tlist_createDate
        {
            get { return createDate; }
            set { createDate = value; }
        }

        [DataMember()]
        private string updateDate = "";
        public string DDC_tlist_updateDate
        {
            get { return updateDate; }
            set { updateDate = value; }
        }
        #endregion
    }
}
