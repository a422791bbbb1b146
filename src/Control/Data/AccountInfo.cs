/*
 * Holds one account's profile, storage and course details for data-contract serialization. The
 * [DataMember] attributes sit on the private fields, so serialization reads and writes the fields
 * directly, while code goes through the properties, whose setters pass through SetProperty
 * inherited from AbstractData. ValueOf is the JSON entry point. It reads each attribute through
 * JsonUtility and substitutes "" for missing strings and 0 for missing numbers, so it yields a
 * fully populated object even from an empty or null JSON object.
 */
using System.Runtime.Serialization;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    /// <summary>
    /// 自アカウント情報データ
    /// </summary>
    [DataContract]
    public class AccountInfo : AbstractData
    {
        #region プロパティ

        /// <summary>
        /// The user ID is held as a string although ValueOf reads it as a JSON number. A new object
        /// holds "", but ValueOf always sets at least "0".
        /// </summary>
        [DataMember]
        private string _UserId = string.Empty;              // ユーザID
        [DataMember]
        private string _UserName = string.Empty;            // ユーザ名
        [DataMember]
        private string _MailAddress = string.Empty;         // メールアドレス
        /// <summary>
        /// Storage figures are int, so ValueOf clamps any larger JSON value to Int32.MaxValue.
        /// </summary>
        [DataMember]
        private int _StorageUsage;                          // ストレージ使用量
        [DataMember]
        private string _LastLoginDate = string.Empty;       // 最終ログイン日時
        [DataMember]
        private int _Status;                                // 仮登録、本登録のステータス
        [DataMember]
        private string _CourseId = string.Empty;            // コースID
        [DataMember]
        private string _CourseName = string.Empty;          // コース名
        [DataMember]
        private int _StorageSize;                           // 割当てストレージサイズ

        /// <summary>
        /// ユーザID
        /// </summary>
        public string UserId
        {
            get { return _UserId; }
            set { SetProperty(ref _UserId, value); }
        }

        /// <summary>
        /// ユーザ名
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        /// <summary>
        /// メールアドレス
        /// </summary>
        public string MailAddress
        {
            get { return _MailAddress; }
            set { SetProperty(ref _MailAddress, value); }
        }

        /// <summary>
        /// ストレージ使用量
        /// </summary>
        public int StorageUsage
        {
            get { return _StorageUsage; }
            set { SetProperty(ref _StorageUsage, value); }
        }

        /// <summary>
        /// 最終ログイン日時
        /// </summary>
        public string LastLoginDate
        {
            get { return _LastLoginDate; }
            set { SetProperty(ref _LastLoginDate, value); }
        }

        /// <summary>
        /// 仮本登録状態
        /// </summary>
        public int Status
        {
            get { return _Status; }
            set { SetProperty(ref _Status, value); }
        }

        /// <summary>
        /// コースID
        /// </summary>
        public string CourseId
        {
            get { return _CourseId; }
            set { SetProperty(ref _CourseId, value); }
        }

        /// <summary>
        /// コース名
        /// </summary>
        public string CourseName
        {
            get { return _CourseName; }
            set { SetProperty(ref _CourseName, value); }
        }

        /// <summary>
        /// 割当てストレージサイズ
        /// </summary>
        public int StorageSize
        {
            get { return _StorageSize; }
            set { SetProperty(ref _StorageSize, value); }
        }
        #endregion

        /// <summary>
        /// 自アカウント情報データ創生
        /// </summary>
        /// <param name="jsonData">JSONデータ</param>
        /// <returns></returns>
        public static AccountInfo ValueOf(JsonObject jsonData)
        {
            // With a null jsonData every JsonUtility call falls back, giving UserId "0", empty
            // strings and zero numbers.
            AccountInfo item = new AccountInfo();
            // The number is read as Int64 and printed in decimal, so 12345 becomes "12345" and a
            // fractional 12.7 is truncated to "12".
            item.UserId = JsonUtility.GetNamedLong(jsonData, "userId", 0).ToString();
            item.UserName = JsonUtility.GetNamedString(jsonData, "userName");
            // A null from GetNamedString is replaced with "" so that string properties never hold
            // null after ValueOf; the same check follows each string read below.
            if (null == item.UserName)
            {
                item.UserName = "";
            }
            item.MailAddress = JsonUtility.GetNamedString(jsonData, "mailaddress");
            if (null == item.MailAddress)
            {
                item.MailAddress = "";
            }
            item.StorageUsage = JsonUtility.GetNamedInt32(jsonData, "storageUsage", 0);
            item.LastLoginDate = JsonUtility.GetNamedString(jsonData, "lastLoginDate");
            if (null == item.LastLoginDate)
            {
                item.LastLoginDate = "";
            }
            // Status falls back to 0 when absent, which is also the field's own default.
            item.Status = JsonUtility.GetNamedInt32(jsonData, "status", 0);
            item.CourseId = JsonUtility.GetNamedString(jsonData, "courseId");
            if (null == item.CourseId)
            {
                item.CourseId = "";
            }
            item.CourseName = JsonUtility.GetNamedString(jsonData, "courseName");
            if (null == item.CourseName)
            {
                item.CourseName = "";
            }
            item.StorageSize = JsonUtility.GetNamedInt32(jsonData, "storageSize", 0);
            return item;
        }
    }
}
