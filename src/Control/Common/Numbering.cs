/*
 * Hands out placeholder IDs for tags, notebooks and contents, and recognises them afterwards. All
 * three getters return the same "-1", and IsTemporaryId treats any ID starting with '-' as
 * temporary.
 */
namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Common
{
    /// <summary>
    /// 連番管理
    /// </summary>
    public static class Numbering
    {
        /// <summary>
        /// 一時ID(タグ)取得
        /// </summary>
        /// <returns>一時ID</returns>
        public static string GetTemporaryTagID()
        {
            return "-1";
        }

        /// <summary>
        /// 一時ID(ノートブック)取得
        /// </summary>
        /// <returns>一時ID</returns>
        public static string GetTemporaryNotebookID()
        {
            return "-1";
        }

        /// <summary>
        /// 一時ID(コンテンツ) 取得
        /// </summary>
        /// <returns>一時ID</returns>
        public static string GetTemporaryContentsID()
        {
            return "-1";
        }

        /// <summary>
        /// 一時IDチェック
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>検査結果</returns>
        public static bool IsTemporaryId(string id)
        {
            // Null and empty IDs are rejected before id[0] is read. "-1" and "-42" count as
            // temporary, while "42", "" and null do not.
            if (null != id && 0 < id.Length && '-' == id[0])
            {
                return true;
            }
            return false;
        }

        private static readonly object _TagIdLock = new object();
        private static readonly object _NotebookIdLock = new object();
    }
}
