/*
 * Provides the local cache root folder. The static constructor builds it once under the user's
 * roaming application data folder, adding a fixed subfolder and a directory name taken from a
 * resource.
 */
using System;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// Windows.Storage.ApplicationData 同等クラス
    /// </summary>
    public static class PortingApplicationData
    {
        private static StorageFolder localFolder;
        static PortingApplicationData()
        {
            System.Text.StringBuilder appDataPath = new System.Text.StringBuilder("");
            appDataPath.Append(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData));
            // Adds a backslash only when the system path has no trailing separator, so the joined
            // path neither doubles nor lacks one.
            if( !appDataPath.ToString().EndsWith("\\")
                && !appDataPath.ToString().EndsWith("/") )
            {
                appDataPath.Append(@"\");
            }
            appDataPath.Append(@"Pelvitia\My Cloud\");
            appDataPath.Append(Pelvitia.MyCloudBoard.Device.Desktop.Control.Common.ResourceManager.GetMessage("CacheRootDirName"));

            // Errors from checking or creating the directory are swallowed and leave localFolder
            // null, so LocalFolder then returns null and callers must handle that.
            try
            {
                if( !System.IO.Directory.Exists(appDataPath.ToString()) ){
                    System.IO.Directory.CreateDirectory(appDataPath.ToString());
                }
                localFolder = new StorageFolder(appDataPath.ToString());
            }
            catch { }
        }
        /// <summary>
        /// ローカルキャッシュ用の保存先フォルダを取得(Windows.Storage.ApplicationData相当)
        /// </summary>
        public static StorageFolder LocalFolder
        {
            get
            {
                return PortingApplicationData.localFolder;
            }
        }
    }
}
