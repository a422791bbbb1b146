/*
 * Stores a JSON object as a string-keyed dictionary and reads values back by key. Values may be
 * strings, nested JsonObject or JsonArray instances, or other plain values. The GetNamed accessors
 * throw MCNPortBaseException for a missing key, and for objects and arrays also for a value of
 * another type. The scalar accessors instead convert the stored value's text. Stringify walks the
 * dictionary and calls the private value writer, which recurses through nested objects and arrays
 * to build compact JSON text.
 */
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
            // Parses the value's text with bool.Parse, which ignores letter case and surrounding
            // spaces, so true and True both work; any other text throws FormatException.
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
            // JSONの数値は常に'.'を小数点とする
            return double.Parse(this[name].ToString(), System.Globalization.CultureInfo.InvariantCulture);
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
            // Any stored value is accepted and turned into text with ToString; no type check is
            // made here.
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

            // delim is empty before the first pair and a comma afterwards, so pairs are separated
            // without a trailing comma; an empty dictionary yields {}.
            string delim = "";
            foreach (string key in this.Keys)
            {
                object current = this[key];

                // Keys go through the string branch of the value writer, so they are quoted and
                // escaped the same way as string values.
                builder.AppendFormat("{0}{1}:{2}", delim, Stringify(key), Stringify(current));

                delim = ",";
            }
            builder.Append("}");

            return builder.ToString();
        }

        /// <summary>
        /// 値の文字列化（入れ子のオブジェクトは{}、配列は[]で囲み、文字列は引用符で囲んでエスケープする）
        /// </summary>
        private string Stringify(object current)
        {
            StringBuilder builder = new StringBuilder();
            string delim = "";
            // Each branch writes one value; for example, a JsonArray holding the string a and an
            // empty JsonObject becomes ["a",{}].
            if (current is JsonObject)
            {
                return (current as JsonObject).Stringify();
            }
            else if (current is JsonArray)
            {
                JsonArray currentArr = current as JsonArray;
                builder.Append("[");
                foreach (object item in currentArr)
                {
                    builder.AppendFormat("{0}{1}", delim, Stringify(item));
                    delim = ",";
                }
                builder.Append("]");
            }
            else if (current is string)
            {
                builder.Append("\"");
                foreach (char c in (string)current)
                {
                    if ('"' == c || '\\' == c) { builder.Append('\\').Append(c); }
                    else if (c < ' ') { builder.AppendFormat("\\u{0:x4}", (int)c); }
                    else { builder.Append(c); }
                }
                builder.Append("\"");
            }
            else if (current is bool)
            {
                return (bool)current ? "true" : "false";
            }
            else
            {
                // Numbers and any other values use invariant-culture text, so 1.5 is written as
                // 1.5 and never with a comma, and null becomes the literal null. Scalars read by
                // JsonValue are stored as strings and therefore come out quoted.
                return null == current ? "null" : Convert.ToString(current, System.Globalization.CultureInfo.InvariantCulture);
            }

            return builder.ToString();
        }
    }
}
