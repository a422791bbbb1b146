/*
 * Loads and saves the common settings as one file with a fixed name in the application's local
 * folder. A missing file gives fresh default settings. A file that exists but does not deserialize
 * into settings raises IOException carrying its path, so callers can tell a first run from a
 * broken file.
 */
using System.IO;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting
{
    /// <summary>
    /// 共通設定の読み込みと保存を行うクラス。
    /// 設定ファイルはアプリケーションのフォルダ（キャッシュフォルダの外）に置く。
    /// </summary>
    public static class CommonSettingManager
    {
        /// <summary>
        /// 設定ファイル名
        /// </summary>
        private const string SETTING_FILE_NAME = "CommonSetting.xml";

        /// <summary>
        /// 共通設定を読み込む。未保存の場合は既定値を返す。
        /// </summary>
        /// <returns>共通設定</returns>
        /// <exception cref="IOException">設定ファイルを読み込めない場合。</exception>
        public static CommonSettingEntity LoadAsync()
        {
            StorageFile settingFile;
            try
            {
                settingFile = PortingApplicationData.LocalFolder.GetFileAsync(SETTING_FILE_NAME);
            }
            catch (FileNotFoundException)
            {
                // A missing file is treated as "never saved", so the entity's field defaults
                // apply, such as auto-login off and the log folder "Log".
                return new CommonSettingEntity();
            }

            CommonSettingEntity setting = CommonSettingEntity.LoadAsync(settingFile);
            if (null == setting)
            {
                // The path is the exception message, so the caller can report which file failed.
                throw new IOException(settingFile.Path);
            }
            return setting;
        }

        /// <summary>
        /// 共通設定を保存する。
        /// </summary>
        /// <param name="setting">共通設定</param>
        public static void SaveAsync(CommonSettingEntity setting)
        {
            StorageFile settingFile = PortingApplicationData.LocalFolder.CreateFileAsync(SETTING_FILE_NAME);
            // The password is encrypted during serialization inside the entity, so nothing needs
            // preparing here.
            CommonSettingEntity.SaveAsync(settingFile, setting);
        }
    }
}
