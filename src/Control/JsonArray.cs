/*
 * Holds a JSON array as a list of untyped items and gives typed access to items that are nested
 * objects; a missing item, or an item of another type, raises MCNPortBaseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// JSON配列格納置相当
    /// </summary>
    public sealed class JsonArray : List<Object>
    {
        public JsonArray() : base() { }
        public JsonArray(int capacity) : base(capacity) { }

        /// <summary>
        /// JSONオブジェクト配列から，指定したインデックスのオブジェクトを取得する．
        /// </summary>
        /// <param name="index">取得するオブジェクトのインデックス</param>
        /// <returns>指定したインデックスのオブジェクト</returns>
        /// <exception cref="MCNPortBaseException">指定したインデックスのオブジェクトが存在しない場合</exception>
        public JsonObject GetObjectAt(uint index)
        {
            // Count and the uint index are compared as long values, so any index at or past the
            // end fails here, and the int cast below always stays in range.
            if (this.Count <= index || int.MaxValue < index)
            {
                throw new MCNPortBaseException();
            }

            JsonObject val = this[(int)index] as JsonObject;

            if (null == val)
            {
                throw new MCNPortBaseException();
            }

            return val;
        }
    }
}
