/*
 * Copies a thumbnail file's Name into a notebook list entry, or clears that entry to an empty
 * string when no file is given.
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Log;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    public static class ListControl 
    {
        public static void UpdateThumbnailFileInfo(NotebookListData listData, StorageFile thumbnailFile)
        {
            if(thumbnailFile == null)
            {
                listData.DDC_nlist_thumbnailName = "";
                return;
            }
            listData.DDC_nlist_thumbnailName = thumbnailFile.Name;
        }
    }
}
