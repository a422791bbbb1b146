/*
 * Holds the common settings (login ID, password, auto-login, file logging, log folder and log file
 * name) and saves or loads them through AbstractData's serialization. The plain password lives
 * only in memory, because it is not a data member. The serialization callbacks encrypt it into
 * encryptedPassword just before writing and decrypt it back just after reading, so only the
 * encrypted form reaches the file.
 */
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting
{
    /// <summary>
    /// 共通設定の保存エンティティ。
    /// パスワードは暗号化した値だけをファイルに保存する。
    /// </summary>
    [DataContract]
    public class CommonSettingEntity : AbstractData
    {
        #region CommonSettingEntity property

        [DataMember()]
        private string loginId;
        public string LoginId
        {
            get { return loginId; }
            set { loginId = value; }
        }

        /// <summary>
        /// Not marked [DataMember], so it is never written as it is. It crosses the file only
        /// through encryptedPassword and the two callbacks below.
        /// </summary>
        private string password;
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// 暗号化したパスワード（保存用）
        /// </summary>
        [DataMember()]
        private string encryptedPassword;

        [DataMember()]
        private bool isAutoLogin = false;
        public bool IsAutoLogin
        {
            get { return isAutoLogin; }
            set { isAutoLogin = value; }
        }

        [DataMember()]
        private bool isFileLogging = false;
        public bool IsFileLogging
        {
            get { return isFileLogging; }
            set { isFileLogging = value; }
        }

        [DataMember()]
        private string logDir = "Log";
        public string LogDir
        {
            get { return logDir; }
            set { logDir = value; }
        }

        [DataMember()]
        private string logFileName = "Log-" + System.DateTime.Now.ToString("yyyyMMdd") + ".txt";
        public string LogFileName
        {
            get { return logFileName; }
            set { logFileName = value; }
        }

        #endregion

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Runs before the members are written, so the stored cipher always matches the current
            // password. A null or empty password is stored as null rather than encrypted.
            encryptedPassword = string.IsNullOrEmpty(password) ? null
                : Encryption.EncryptionAES(password, EncriptionKey.CONF_KEY, EncriptionKey.CONF_VALUE_LEN);
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Restores the in-memory password after the members are read. A missing or empty
            // cipher gives a null password.
            password = string.IsNullOrEmpty(encryptedPassword) ? null
                : Encryption.DecryptionAES(encryptedPassword, EncriptionKey.CONF_KEY);
        }

        /// <summary>
        /// ファイルに保存する
        /// </summary>
        public static void SaveAsync(StorageFile outFile, CommonSettingEntity data)
        {
            SerializeAsync(outFile, typeof(CommonSettingEntity), data);
        }

        /// <summary>
        /// ファイルから読み込む（読み込めない場合はnull）
        /// </summary>
        public static CommonSettingEntity LoadAsync(StorageFile inFile)
        {
            // The as cast turns a null result, or an object of another type, into null.
            return DeserializeAsync(inFile, typeof(CommonSettingEntity)) as CommonSettingEntity;
        }
    }
}
