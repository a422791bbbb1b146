/*
 * Collects client-wide limits, result and status enumerations, and small conversion helpers. The
 * helpers map a course ID to a membership class, a file name to a MIME category, and that pair to
 * an upload size limit, and replace characters that are invalid in paths. The static constructor
 * picks the server base URI once: from the MCL_CONNECT_URI environment variable when it is
 * non-blank, otherwise from the built-in default. The same file holds a key-constant class and an
 * Encryption helper. It produces lowercase SHA-256 hex digests and AES-ECB ciphertext as hex,
 * using tab-based padding that decryption strips again.
 */
using System.IO;


namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Common
{
    /**
     * 定数定義クラス
     */
    public static class DDCCode
    {
        /// <summary>
        /// ノート数の最大値
        /// </summary>
        public const int MAX_NOTEBOOK_NUM = 20000;

        /// <summary>
        /// ノートタイトルの最大長
        /// </summary>
        public const int MAX_NOTEBOOK_TITLE_LEN = 255;

        /// <summary>
        /// タグ名の最大長
        /// </summary>
        public const int MAX_TAG_TEXT_LEN = 255;

        /// <summary>
        /// ユーザタグ数の最大値
        /// </summary>
        public const int MAX_TAG_NUM = 1000;

        /// <summary>
        /// ログインID最大長
        /// </summary>
        public const int MAX_LOGINID_LEN = 128;

        /// <summary>
        /// パスワード最大長
        /// </summary>
        public const int MAX_PASSWORD_LEN = 255;

        /// <summary>
        /// サムネイルの縦横の最大サイズ
        /// </summary>
        public const uint THUMBNAIL_IMG_SIZE = 450;

        /// <summary>
        /// 無題時のデフォルトタイトル
        /// </summary>
        public const string DEFAULT_TITLE = "No Title";

        // 環境情報 appKind
        public const string TERM_APPKIND = "MCN_WinDesktop";

        // 環境情報 ユーザエージェント
        public const string TERM_USER_AGENT = "MCN_WinDesktop"; 
        
        // 会員会員区分:Basic
        private const char PREMIUM_CLASS_KIND_BASIC = 'N';

        // 会員会員区分:Plus
        private const char PREMIUM_CLASS_KIND_PLUS  = 'P';

        // BasicクラスのサポートファイルMIMIEタイプ：画像の最大ファイルサイズ
        private const ulong MAX_BASIC_CLASS_IMAGE_FILE_SIZE = 2147483648;  // 2G byte

        // BasicクラスのサポートファイルMIMIEタイプ：画像以外の最大ファイルサイズ
        private const ulong MAX_BASIC_CLASS_OTHER_FILE_SIZE = 15728640; // 15M byte

        // PlusクラスのサポートファイルMIMIEタイプ：画像の最大ファイルサイズ
        private const ulong MAX_PLUS_CLASS_IMAGE_FILE_SIZE = 2147483648;  // 2G byte

        // PlusクラスのサポートファイルMIMIEタイプ：画像以外の最大ファイルサイズ
        private const ulong MAX_PLUS_CLASS_OTHER_FILE_SIZE = 524288000; // 500M byte

        // 本番環境URI
        public const string URI_DDC_SERVER = "https://library.service.example";

        // 会員情報の変更・退会 URI
        public const string URI_CREATE_ACCOUNT = "https://library.service.example/welcome/index.html";

        // アプリケーション用サーバーURIの内部保持用
        private static readonly string _ServerUri;

        // 不正な文字が格納された配列
        private static char[] ILLEGAL_CHAR_LIST = { 
            '"', '*', '/', ':', '<', '>', '?','\\', '|'
        };

        /// <summary>
        /// コースIDを会員区分に変換する。
        /// </summary>
        public static PELREBEXMemberClassType CourseId2MemberClass(string courceId)
        {
            // Only the sixth character (index 5) decides the class: 'N' gives Basic, 'P' gives
            // Plus, and anything else falls back to Basic. An ID whose sixth character is 'P' maps
            // to Plus. Null, or any ID shorter than six characters, returns Basic without
            // inspecting characters.
            PELREBEXMemberClassType result;

            if (null == courceId)
            {
                return PELREBEXMemberClassType.Basic;
            }

            if (6 > courceId.Length) // 会員IDのログインパタン
            {
                return PELREBEXMemberClassType.Basic;
            }

            switch (courceId[5])
            {
                case PREMIUM_CLASS_KIND_BASIC:
                    result = PELREBEXMemberClassType.Basic;
                    break;
                case PREMIUM_CLASS_KIND_PLUS:
                    result = PELREBEXMemberClassType.Plus;
                    break;
                default:
                    result = PELREBEXMemberClassType.Basic;
                    break;
            }
            return result;
        }

        
        /// <summary>
        /// ファイル名をMIMEタイプに変換する
        /// </summary>
        public static MimeType FileName2MimeType(string fileName)
        {
            // A null name yields Unknown, which is distinct from Other. Other covers names with an
            // unlisted extension or with no extension at all, because GetExtension returns an
            // empty string in that case.
            if (null == fileName)
            {
                return MimeType.Unknown;
            }

            MimeType result;

            // Lower-casing makes the match case-insensitive, so "Photo.JPG" and "photo.jpeg" both
            // give JPEG. Only the last extension counts, so "a.tar.txt" gives TXT.
            string extention = Path.GetExtension(fileName).ToLower();
            switch (extention)
            {
                case ".jpg":
                case ".jpeg":
                case ".jpe":
                    result = MimeType.JPEG;
                    break;
                case ".bmp":
                    result = MimeType.BMP;
                    break;
                case ".png":
                    result = MimeType.PNG;
                    break;
                case ".gif":
                    result = MimeType.GIF;
                    break;
                case ".jp2":
                case ".jpc":
                case ".j2k":
                    result = MimeType.JPEG2K;
                    break;
                case ".tif":
                case ".tiff":
                    result = MimeType.TIFF;
                    break;
                case ".txt":
                    result = MimeType.TXT;
                    break;
                case ".pdf":
                    result = MimeType.PDF;
                    break;
                case ".ini":
                    result = MimeType.INI;
                    break;
                default:
                    result = MimeType.Other;
                    break;
            }
            return result;
        }

        /// <summary>
        /// サポートしているファイルサイズを取得する
        /// </summary>
        public static ulong GetSupportFileSize(PELREBEXMemberClassType memberClass, MimeType mimetype)
        {
            // Only JPEG, PNG, BMP, GIF and TIFF use the image limit. JPEG2K, TXT, PDF, INI, Other
            // and Unknown all take the other-file limit. An unrecognised member class gets the
            // Plus limit for images but the Basic limit for other files. For example, a PDF gets
            // 15728640 bytes for Basic and 524288000 bytes for Plus.
            ulong result;

            switch (mimetype)
            {
                case MimeType.JPEG:
                case MimeType.PNG:
                case MimeType.BMP:
                case MimeType.GIF:
                case MimeType.TIFF:
                    switch (memberClass)
                    {
                        default:
                        case PELREBEXMemberClassType.Plus:
                            result = MAX_PLUS_CLASS_IMAGE_FILE_SIZE;
                            break;
                        case PELREBEXMemberClassType.Basic:
                            result = MAX_BASIC_CLASS_IMAGE_FILE_SIZE;
                            break;
                    }
                    break;
                default:
                case MimeType.Other:
                    switch (memberClass)
                    {
                        case PELREBEXMemberClassType.Plus:
                            result = MAX_PLUS_CLASS_OTHER_FILE_SIZE;
                            break;
                        default:
                        case PELREBEXMemberClassType.Basic:
                            result = MAX_BASIC_CLASS_OTHER_FILE_SIZE;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// アプリケーション用サーバーURIを取得する
        /// </summary>
        public static string ServerUri {
            // Fixed once by the static constructor for the life of the process, so changing the
            // environment variable afterwards has no effect.
            get { return _ServerUri; }
        }
        
        /// <summary>
        /// パスに不正な文字があれば、アンダースコア（_）に置き換える
        /// </summary>
        /// <seealso cref="ILLEGAL_CHAR_LIST">不正な文字が格納された配列</seealso>
        public static string ReplaceIllegalChar(string target)
        {
            if ( null == target )
            {
                // Null passes through unchanged as null.
                return target;
            }

            // Each listed character is replaced everywhere with an underscore, one pass per
            // character, so "a:b/c?.txt" becomes "a_b_c_.txt". The length never changes because
            // each replacement is one character for one.
            foreach (char illegal in ILLEGAL_CHAR_LIST)
            {
                target = target.Replace(illegal.ToString(), "_");
            }
            return target;
        }

        static DDCCode()
        {
            // A null, empty or whitespace-only value falls back to the default URI. A non-blank
            // value is used exactly as given, without trimming.
            var endpt = System.Environment.GetEnvironmentVariable("MCL_CONNECT_URI");
            if ((null == endpt)|| (0 == endpt.Trim().Length))
            {
                _ServerUri = URI_DDC_SERVER; // 本番環境
            }
            else
            {
                _ServerUri = endpt;
            }
        }

    #region 定義済み値

        /// <summary>
        /// クライアントデータ制御結果
        /// </summary>
        public enum DataControlResultType : int
        {
            /// <summary>
            /// 正常
            /// </summary>
            Normal,

            /// <summary>
            /// すでに登録済み：追加登録エラー
            /// </summary>
            AppendRegist,

            /// <summary>
            /// 不明なユーザーID：不正な操作・ログインID不一致エラー
            /// </summary>
            UnknownUserId,

            /// <summary>
            /// 引き出しキャッシュデータなし
            /// </summary>
            NoneDrawerCache,

            /// <summary>
            /// データファイルが存在しない。
            /// </summary>
            NoneBinderCache,

            /// <summary>
            /// データファイルが存在しない。
            /// </summary>
            NoneNotebookCache,

            /// <summary>
            /// データファイルが存在しない。
            /// </summary>
            NoneNoteDataCache,

            /// <summary>
            /// データファイルが存在しない
            /// </summary>
            NoneTagCache,

            /// <summary>
            /// 使用中タグなし
            /// </summary>
            NoneUseTag,

            /// <summary>
            /// 認証エラー
            /// </summary>
            AuthError,

            /// <summary>
            /// 既存会員取込みサービス未契約エラー
            /// </summary>
            NoneRegistServiceError,

            /// <summary>
            /// 認証エラー（別ユーザーがログイン中）
            /// </summary>
            AnotherUserLoginError,

            /// <summary>
            /// 更新競合
            /// </summary>
            UpdateThreadConflict,

            /// <summary>
            /// ノート作成制限
            /// </summary>
            CreateNumLimitError,

            /// <summary>
            /// 検索結果数制限
            /// </summary>
            SearchResultNumLimitError,

            /// <summary>
            /// クラウドストレージ使用量超過
            /// </summary>
            StorageAmountUsedError,

            /// <summary>
            /// オフライン
            /// </summary>
            Offline,

            /// <summary>
            /// オフライン + 不明なユーザーID：不正な操作・ログインID不一致
            /// </summary>
            OfflineAndUnknownUserId,

            /// <summary>
            /// 対象なし
            /// </summary>
            NoneTarget,

            /// <summary>
            /// 前提条件外
            /// </summary>
            NonePrerequisite,

            /// <summary>
            /// システム
            /// </summary>
            SystemError,

            /// <summary>
            /// UI編集中
            /// </summary>
            NowEdit,

            /// <summary>
            /// システムタグ削除不可能
            /// </summary>
            SystemTagCanNotDeleted,

            /// <summary>
            /// 添付ファイルがない
            /// </summary>
            NoneAttachmentFile,

            /// <summary>
            /// 筆記データがない
            /// </summary>
            NoneWritingFile,

            /// <summary>
            /// 既に登録済みの親子関係
            /// </summary>
            AlreadyRegistered,

            /// <summary>
            /// ノートは別の端末で更新されている。
            /// </summary>
            NotebookConflict,

            /// <summary>
            /// タグは別の端末で更新されている。
            /// </summary>
            TagConflict,
        }

        /// <summary>
        /// 会員会員区分
        /// </summary>
        public enum PELREBEXMemberClassType
        {
            // Basic
            Basic = 0,

            // Plus
            Plus = 1
        }

        /// <summary>
        /// MIMEタイプ
        /// </summary>
        public enum MimeType
        {
            /// <summary>
            /// Values are positional from 0, so inserting a member shifts the numbers of all the
            /// members after it.
            /// </summary>
            JPEG = 0,
            PNG,
            BMP,
            GIF,
            JPEG2K,
            TIFF,
            TXT,
            PDF,
            INI,
            /// <summary>
            /// Returned by FileName2MimeType for any extension it does not list, including no
            /// extension.
            /// </summary>
            Other,
            /// <summary>
            /// Returned by FileName2MimeType only for a null file name.
            /// </summary>
            Unknown
        }

        /// <summary>
        /// ノートの種別
        /// </summary>
        public enum NotebookKind
        {
            /// <summary>
            /// メモ
            /// </summary>
            Memo,

            /// <summary>
            /// 画像挿入
            /// </summary>
            Photo,

            /// <summary>
            /// ファイル挿入
            /// </summary>
            File,

            /// <summary>
            /// Webクリップ
            /// </summary>
            Webclip,

            /// <summary>
            /// 不明
            /// </summary>
            Unknown
        }

        /// <summary>
        /// 引き出し同期有無フラグ
        /// </summary>
        public enum DrawerSharedFlag
        {
            /// <summary>
            /// 非同期
            /// </summary>
            NonShared,

            /// <summary>
            /// 同期
            /// </summary>
            Shared
        }

        /// <summary>
        /// 引き出し更新フラグ
        /// </summary>
        public enum DrawerWritingPermFlag
        {
            /// <summary>
            /// 非書込み可能
            /// </summary>
            NonWritable,

            /// <summary>
            /// 書込み可能
            /// </summary>
            Writable
        }

        /// <summary>
        /// ノート同期ステータス
        /// </summary>
        public enum NotebookSyncStatus
        {
            /// <summary>
            /// 登録待機中
            /// </summary>
            WaitRegist,

            /// <summary>
            /// 登録処理中
            /// </summary>
            UnderRegist,

            /// <summary>
            /// 更新待機中
            /// </summary>
            WaitUpdate,

            /// <summary>
            /// 更新処理中
            /// </summary>
            UnderUpdate,

            /// <summary>
            /// タグ更新待機中
            /// </summary>
            WaitTagUpdate,

            /// <summary>
            /// 削除待機中
            /// </summary>
            WaitDelete,

            /// <summary>
            /// 削除処理中
            /// </summary>
            UnderDelete,

            /// <summary>
            /// 同期完了
            /// </summary>
            Synchronized,

            /// <summary>
            /// 未同期（非同期中に発生した最終エラー）
            /// </summary>
            Unsynchronized,

            /// <summary>
            /// DL待機中
            /// </summary>
            WaitDownload,

            /// <summary>
            /// DL処理中
            /// </summary>
            UnderDownload,
        } //NotebookSyncStatus

        /// <summary>
        /// タグ同期ステータス
        /// </summary>
        public enum TagSyncStatus
        {
            /// <summary>
            /// 登録待機中
            /// </summary>
            WaitRegist,

            /// <summary>
            /// 登録処理中
            /// </summary>
            UnderRegist,

            /// <summary>
            /// 更新待機中
            /// </summary>
            WaitUpdate,

            /// <summary>
            /// 更新処理中
            /// </summary>
            UnderUpdate,

            /// <summary>
            /// 削除待機中
            /// </summary>
            WaitDelete,

            /// <summary>
            /// 削除処理中
            /// </summary>
            UnderDelete,

            /// <summary>
            /// 同期完了
            /// </summary>
            Synchronized,

            /// <summary>
            /// 未同期（非同期中に発生した最終エラー）
            /// </summary>
            Unsynchronized,
        } //TagSyncStatus

        /// <summary>
        /// 画像オリエンテーション
        /// </summary>
        public enum PhotoOrientation : ushort
        {
            /// <summary>
            /// Values 1 to 8 follow the EXIF orientation numbering, and 0 lies outside it to mean
            /// unset.
            /// </summary>
            Unspecified = 0, //未設定
            Normal = 1, // 0
            FlipHorizontal = 2, // 180°回転+水平フリップ
            Rotate180 = 3, // 180°回転
            FlipVertical = 4, // 垂直フリップ
            Transpose = 5, // 反時計回り90°回転＋垂直フリップ
            Rotate270 = 6, // 反時計回り90°回転
            Transverse = 7, // 時計回り90°回転＋垂直フリップ
            Rotate90 = 8, // 時計回り90°回転
        };
    #endregion

    } //clas DDCCode

#region 暗号化クラス
    /// <summary>
    /// 暗号化 鍵
    /// </summary>
    class EncriptionKey
    {
        // 暗号化 キー
        public const string CONF_KEY = "PLACEHOLDER_KEY_0123456789ABCDEF";
        // 暗号化 長さ
        public const int CONF_VALUE_LEN = 128;
    }

    /// <summary>
    /// 暗号処理クラス
    /// </summary>
    static class Encryption
    {
        /// <summary>
        /// SHA-256でハッシュ化して、16進数文字変換
        /// </summary>
        /// <param name="src">入力文字列</param>
        /// <returns>変換結果</returns>
		public static string ToSHA256HashHexValue(string src)
        {
            // The UTF-8 bytes are hashed, and each of the 32 digest bytes becomes two hex digits,
            // giving 64 characters. X2 writes uppercase digits, which the final ToLower turns into
            // lowercase. A null src throws from GetBytes.
            byte[] source = System.Text.Encoding.UTF8.GetBytes(src);
            System.Security.Cryptography.HashAlgorithm hashAlgorithm = new System.Security.Cryptography.SHA256Managed();
            byte[] hash = hashAlgorithm.ComputeHash(source);
            var result = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                result.AppendFormat("{0:X2}", hash[i]);
            }
            return result.ToString().ToLower();
        }

        /// <summary>
        /// AESで暗号化(ECB)
        /// </summary>
        /// <param name="src">入力文字列</param>
        /// <param name="key">キー</param>
        /// <param name="staticLen">固定長指定</param>
        /// <returns>変換結果</returns>
        public static string EncryptionAES(string src, string key, int staticLen = 0)
        {
            // The Key setter takes the UTF-8 bytes of key, so their count sets the actual AES key
            // size and must be a length AES accepts. ECB encrypts each 16-byte block independently
            // and uses no IV, so equal plaintext blocks give equal ciphertext blocks.
            var cryptoProvider = new System.Security.Cryptography.AesCryptoServiceProvider();
            cryptoProvider.BlockSize = 128;
            cryptoProvider.KeySize = 128;
            cryptoProvider.Mode = System.Security.Cryptography.CipherMode.ECB;
            cryptoProvider.Key = System.Text.Encoding.UTF8.GetBytes(key);
            var srcBytes = System.Text.Encoding.UTF8.GetBytes(src);

            byte[] destBytes;
            // 固定長文字を作成
            if ((16 < staticLen) && (srcBytes.Length < staticLen))
            {
                // This branch runs when staticLen exceeds 16 and the input is shorter than it. The
                // plaintext becomes src, then a tab, then cnt random hex characters, so its UTF-8
                // length equals staticLen. For example, a 10-byte src with staticLen 128 gets 1
                // tab and 117 hex characters, for 128 bytes.
                var tempSrc = new System.Text.StringBuilder();
                tempSrc.Append(src);
                tempSrc.Append('\t');
                int cnt = staticLen - srcBytes.Length - 1;
                if (0 < cnt)
                {
                    byte[] stTemp = new byte[cnt];
                    System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
                    rng.GetBytes(stTemp);
                    string strTemp = byte2HexString(stTemp);
                    // The hex string has 2×cnt characters, so keeping its first half adds exactly
                    // cnt ASCII bytes.
                    tempSrc.Append(strTemp.Substring(0, strTemp.Length / 2));
                }
                destBytes = System.Text.Encoding.UTF8.GetBytes(tempSrc.ToString());
            }
            else if (0 != (srcBytes.Length % 16))
            {
                // This branch is reached when staticLen is 16 or less, or not longer than the
                // input. The input is topped up with tabs to the next multiple of 16, so 5 bytes
                // get 11 tabs and 20 bytes get 12. Input already on a 16-byte boundary, including
                // empty input, is used as is. The provider's own padding still applies on top.
                var tempSrc = new System.Text.StringBuilder();
                tempSrc.Append(src);
                tempSrc.Append('\t', 16 - (srcBytes.Length % 16));
                destBytes = System.Text.Encoding.UTF8.GetBytes(tempSrc.ToString());
            }
            else
            {
                destBytes = srcBytes;
            }

            string result = "";
            using (var memStream = new System.IO.MemoryStream())
            {
                // Closing the CryptoStream writes the final block into memStream, so it must come
                // before ToArray. ToArray still works after the memory stream is closed. The
                // ciphertext is returned as uppercase hex, two characters per byte.
                using (System.Security.Cryptography.CryptoStream crpStream = new System.Security.Cryptography.CryptoStream(memStream, cryptoProvider.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    crpStream.Write(destBytes, 0, destBytes.Length);
                    crpStream.Close();

                    result = byte2HexString(memStream.ToArray());
                    memStream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// AESで複合化(ECB)
        /// </summary>
        /// <param name="src">入力文字列</param>
        /// <param name="key">キー</param>
        /// <returns>複合結果</returns>
        public static string DecryptionAES(string src, string key)
        {
            // src must be hex produced by EncryptionAES with the same key.
            var decBytes = hexString2Byte(src);

            var cryptoProvider = new System.Security.Cryptography.AesCryptoServiceProvider();
            cryptoProvider.BlockSize = 128;
            cryptoProvider.KeySize = 128;
            cryptoProvider.Mode = System.Security.Cryptography.CipherMode.ECB;
            cryptoProvider.Key = System.Text.Encoding.UTF8.GetBytes(key);

            string result = "";
            using (var memStream = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream crpStream = new System.Security.Cryptography.CryptoStream(memStream, cryptoProvider.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    crpStream.Write(decBytes, 0, decBytes.Length);
                    crpStream.Close();

                    result = System.Text.Encoding.UTF8.GetString(memStream.ToArray());
                    memStream.Close();
                }

                // Everything from the first tab onward is treated as padding and removed. A
                // plaintext that itself contained a tab therefore comes back cut at that tab:
                // "abc\tXYZ" yields "abc".
                int idx = result.IndexOf('\t');
                if (0 <= idx)
                {
                    result = result.Substring(0, idx);
                }

                return result;
            }
        }

        /// <summary>
        /// byte型を16進数文字列変換
        /// </summary>
        /// <param name="data">入力データ</param>
        /// <returns>変換結果</returns>
        private static string byte2HexString(byte[] data)
        {
            // BitConverter writes uppercase pairs separated by hyphens, such as "0A-FF". Removing
            // the hyphens gives "0AFF".
            return System.BitConverter.ToString(data).Replace("-", "");
        }

        /// <summary>
        /// 16進数文字列変換をbyte型
        /// </summary>
        /// <param name="data">入力データ</param>
        /// <returns>変換結果</returns>
        private static byte[] hexString2Byte(string data)
        {
            // Each pair of characters becomes one byte, so "0AFF" gives 0x0A and 0xFF. An
            // odd-length string loses its last character, and Convert.ToByte throws
            // FormatException on a pair that is not hex.
            int cnt = data.Length / 2;
            byte[] result = new byte[cnt];
            for (int i = 0; i < cnt; i++)
            {
                string hex = data.Substring(i * 2, 2);
                result[i] = System.Convert.ToByte(hex, 16);
            }

            return result;
        }
    }
#endregion

} //ns Control
