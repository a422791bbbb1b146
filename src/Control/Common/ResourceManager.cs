/*
 * Fetches message strings and bitmaps by key from the project's generated Resources class. A
 * message lookup that throws yields an empty string, and an image lookup that throws yields null.
 */
using System;
using System.Text;
using System.Drawing;
using Pelvitia.MyCloudBoard.Device.Desktop.Properties;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Common
{
    /// <summary>
    /// リソース管理
    /// </summary>
    public static class ResourceManager
    {
        #region メッセージ取得

        /// <summary>
        /// メッセージ取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="args">メッセージの引数</param>
        /// <returns>メッセージ</returns>
        public static string GetMessage(string key, params string[] args)
        {
            try
            {
                String resultMsg = Resources.ResourceManager.GetString(key);

                if (0 < args.Length)
                {
                    // A resource "{0} of {1}" with args "3" and "5" gives "3 of 5". A missing key
                    // leaves resultMsg null, so String.Format throws and the catch returns "".
                    return String.Format(resultMsg, args);
                }
                else
                {
                    // Without arguments, a missing key comes back as null rather than "", because
                    // no exception occurs.
                    return resultMsg;
                }
            }
            catch
            {
                return "";
            }
        }

        #endregion

        #region イメージ取得

        /// <summary>
        /// イメージ取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>画像</returns>
        public static System.Drawing.Bitmap GetImage(string key)
        {
            try
            {
                // A resource that is not a Bitmap throws InvalidCastException, which the catch
                // turns into null.
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(key);
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
