using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// JSONデータ格納置相当
    /// </summary>
    public sealed class JsonObject : Dictionary<string, Object>
    {
        public JsonObject() : base() { }
        public JsonObject(int capacity) : base(capacity) { }

        /// <summary>
        /// JSON配列オブジェクトの取得
        /// </summary>
        /// <param name="name">取得したいJSON配列オブジェクトがもつキー名</param>
        /// <returns>取得したオブジェクト</returns>
        public JsonArray GetNamedArray(string name)
        {
            // Missing keys and wrong value types both throw the same exception type.
            if (!ContainsKey(name))
            {
                throw new MCNPortBaseException();
            }

            JsonArray val = this[name] as JsonArray;

            if (null == val)
            {
                throw new MCNPortBaseException();
            }

            return val;
        }

        /// <summary>
        /// Boolean値の取得
        /// </summary>
        /// <param name="name">取得したい値がもつキー名</param>
        /// <returns>取得した値</returns>
        public bool GetNamedBoolean(string name)
        {
            if (!ContainsKey(name))
            {
                throw new MCNPortBaseException();
            }
            // Accepts "true" or "false" in any case; other text throws FormatException.
            return bool.Parse(this[name].ToString());
        }

        /// <summary>
        /// double値の取得
        /// </summary>
        /// <param name="name">取得したい値がもつキー名</param>
        /// <returns>取得した値</returns>
        public double GetNamedNumber(string name)
        {
            if (!ContainsKey(name))
            {
                throw new MCNPortBaseException();
            }
            // Parsing uses the current culture, so a decimal point may fail where comma is the
            // separator.
            return double.Parse(this[name].ToString());
        }


        /// <summary>
        /// JSONオブジェクトの取得
        /// </summary>
        /// <param name="name">取得したいオブジェクトがもつキー名</param>
        /// <returns>取得したJSONオブジェクト</returns>
        public JsonObject GetNamedObject(string name)
        {
            if (!ContainsKey(name))
            {
                throw new MCNPortBaseException();
            }

            JsonObject val = this[name] as JsonObject;

            if (null == val)
            {
                throw new MCNPortBaseException();
            }

            return val;
        }

        /// <summary>
        /// 文字列の取得
        /// </summary>
        /// <param name="name">取得したい値がもつキー名</param>
        /// <returns>取得した値</returns>
        public string GetNamedString(string name)
        {
            if (!ContainsKey(name))
            {
                throw new MCNPortBaseException();
            }
            return this[name].ToString();
        }

        /// <summary>
        /// オブジェクトの文字列化
        /// </summary>
        /// <returns>文字列化したオブジェクト</returns>
        public string Stringify()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            string delim = "";
            foreach (string key in this.Keys)
            {
                object current = this[key];

                // Values are written raw: strings get no quotes or escaping, so the output is not
                // always valid JSON.
                builder.AppendFormat("{0}\"{1}\":{2}", delim, key, Stringify(current));

                delim = ",";
            }
            builder.Append("}");

            return builder.ToString();
        }

        /// <summary>
        /// Nested objects and arrays are written without their own braces or brackets, and array
        /// items get empty keys.
        /// </summary>
        private string Stringify(object current)
        {
            StringBuilder builder = new StringBuilder();
            string delim = "";
            if (current is JsonObject)
            {
                JsonObject currentObj = current as JsonObject;
                foreach (string key in currentObj.Keys)
                {
                    object val = currentObj[key];

                    builder.AppendFormat("{0}\"{1}\":{2}", delim, key, Stringify(val));
                    delim = ",";
                }
            }
            else if (current is JsonArray)
            {
                JsonArray currentArr = current as JsonArray;
                foreach (object item in currentArr)
                {
                    builder.AppendFormat("{0}\"\":{1}", delim, Stringify(item));
                    delim = ",";
                }
            }
            else
            {
                return current.ToString();
            }

            return builder.ToString();
        }
    }
}
