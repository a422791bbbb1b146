/*
 * Reads typed values out of a JsonObject by attribute name without letting lookup failures reach
 * callers. Each method treats a null parent as a failed read. It then wraps the JsonObject
 * accessor in a try block whose empty catch swallows any exception, so callers get null for
 * arrays, objects and strings, or the supplied default for booleans and numbers. The numeric
 * readers each fetch a double and clamp it to the target type's range before casting, so an
 * out-of-range number saturates instead of wrapping. The data classes' ValueOf factories build
 * their objects by chaining these calls.
 */
using System;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Common
{
    /// <summary>
    /// JSONユーティリティクラス
    /// </summary>
    public static class JsonUtility
    {
        #region 配列属性取得

        /// <summary>
        /// 配列属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <returns></returns>
        public static JsonArray GetNamedArray(JsonObject parent, string name)
        {
            // A null parent returns null at once, which lets callers pass the result of
            // GetNamedObject straight in without checking it first.
            if (null == parent)
            {
                // 親JSON確認エラー
                return null;
            }
            // retVal stays null unless the lookup succeeds, so any exception from GetNamedArray
            // makes the method return null.
            JsonArray retVal = null;
            try
            {
                retVal = parent.GetNamedArray(name);
            }
            catch
            {
            }
            return retVal;
        }

        #endregion
        #region Object属性取得

        /// <summary>
        /// Object属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <returns></returns>
        public static JsonObject GetNamedObject(JsonObject parent, string name)
        {
            if (null == parent)
            {
                // 親JSON確認エラー
                return null;
            }
            // Same pattern as the array reader: null is returned whenever GetNamedObject throws.
            JsonObject retVal = null;
            try
            {
                retVal = parent.GetNamedObject(name);
            }
            catch
            {
            }
            return retVal;
        }

        #endregion
        #region Boolean属性取得

        /// <summary>
        /// Boolean属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns></returns>
        public static bool GetNamedBoolean(JsonObject parent, string name, bool defaultValue)
        {
            if (null == parent)
            {
                // 親JSON確認エラー
                return defaultValue;
            }
            // Seeding retVal with defaultValue means an exception from GetNamedBoolean returns the
            // caller's default rather than false.
            bool retVal = defaultValue;
            try
            {
                retVal = parent.GetNamedBoolean(name);
            }
            catch
            {
            }
            return retVal;
        }

        #endregion
        #region Int16属性取得

        /// <summary>
        /// Int16属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns></returns>
        public static Int16 GetNamedInt16(JsonObject parent, string name, Int16 defaultValue)
        {
            if (null == parent)
            {
                // 親JSON確認エラー
                return defaultValue;
            }
            Int16 retVal = defaultValue;
            try
            {
                // The number arrives as a double, and the two bounds checks clamp it before the
                // cast so that out-of-range values saturate. For example, 40000 becomes 32767 and
                // -40000 becomes -32768.
                double tmpNum = parent.GetNamedNumber(name);
                if (Int16.MinValue > tmpNum)
                {
                    tmpNum = Int16.MinValue;
                }
                else if (Int16.MaxValue < tmpNum)
                {
                    tmpNum = Int16.MaxValue;
                }
                // The cast drops any fraction toward zero, so 3.9 gives 3 and -3.9 gives -3.
                retVal = (Int16)tmpNum;
            }
            catch
            {
            }
            return retVal;
        }

        #endregion
        #region Int32属性取得

        /// <summary>
        /// Int32属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns></returns>
        public static Int32 GetNamedInt32(JsonObject parent, string name, Int32 defaultValue)
        {
            if (null == parent)
            {
                // 親JSON確認エラー
                return defaultValue;
            }
            Int32 retVal = defaultValue;
            try
            {
                // Same clamping as the Int16 reader, at Int32 bounds: 3000000000 reads as
                // 2147483647. Both bounds are exactly representable as doubles.
                double tmpNum = parent.GetNamedNumber(name);
                if (Int32.MinValue > tmpNum)
                {
                    tmpNum = Int32.MinValue;
                }
                else if (Int32.MaxValue < tmpNum)
                {
                    tmpNum = Int32.MaxValue;
                }
                retVal = (Int32)tmpNum;
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Int64属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns></returns>
        public static Int64 GetNamedLong(JsonObject parent, string name, Int64 defaultValue)
        {
            if (null == parent)
            {
                // 親JSON確認エラー
                return defaultValue;
            }
            Int64 retVal = defaultValue;
            try
            {
                // Int64.MaxValue converts to exactly 2^63 as a double, which is outside the Int64
                // range, so values from 2^63 up return Int64.MaxValue directly.
                double tmpNum = parent.GetNamedNumber(name);
                // Int64.MinValue is exactly -2^63 as a double, so clamping to it and then casting
                // stays in range; for example, -1e19 yields Int64.MinValue.
                if (Int64.MinValue > tmpNum)
                {
                    tmpNum = Int64.MinValue;
                }
                else if (Int64.MaxValue <= tmpNum)
                {
                    return Int64.MaxValue;
                }
                retVal = (Int64)tmpNum;
            }
            catch
            {
            }
            return retVal;
        }

        #endregion
        #region Float属性取得

        /// <summary>
        /// Float属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns></returns>
        public static float GetNamedFloat(JsonObject parent, string name, float defaultValue)
        {
            if (null == parent)
            {
                // 親JSON確認エラー
                return defaultValue;
            }
            float retVal = defaultValue;
            try
            {
                double tmpNum = parent.GetNamedNumber(name);
                // Clamping to the float bounds keeps large doubles from turning into infinity in
                // the narrowing cast. For example, 1e39 reads as float.MaxValue, and a double
                // infinity is clamped the same way.
                if (float.MinValue > tmpNum)
                {
                    tmpNum = float.MinValue;
                }
                else if (float.MaxValue < tmpNum)
                {
                    tmpNum = float.MaxValue;
                }
                // Values inside the range are rounded to the nearest float, so precision beyond
                // about seven significant digits is lost.
                retVal = (float)tmpNum;
            }
            catch
            {
            }
            return retVal;
        }

        #endregion
        #region String属性取得

        /// <summary>
        /// String属性値取得
        /// </summary>
        /// <param name="parent">JsonObject</param>
        /// <param name="name">属性名</param>
        /// <returns></returns>
        public static string GetNamedString(JsonObject parent, string name)
        {
            if (null == parent)
            {
                // 親JSON確認エラー
                return null;
            }
            // null is the failure value here, so a null parent and a throwing lookup look the same
            // to callers; the data classes' ValueOf methods replace that null with an empty
            // string.
            string retVal = null;
            try
            {
                retVal = parent.GetNamedString(name);
            }
            catch
            {
            }
            return retVal;
        }

        #endregion
    }
}
