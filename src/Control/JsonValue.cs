/*
 * Parses JSON text into a JsonObject tree by letting the framework's JSON reader turn the text
 * into an XML element tree, then walking that tree. The private constructor does all the work, so
 * Parse is the only entry point, and GetObject returns the tree built there. Each element carries
 * a type attribute, which GetElementType maps onto the XmlType enum. ParseXml recurses into
 * objects and array items and stores scalars as their text.
 */
using System;
using System.Linq;
using System.Text;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// JSONデータ解析クラス相当
    /// </summary>
    public class JsonValue
    {
        private JsonObject _Json;
        public static JsonValue Parse(string input)
        {
            return new JsonValue(input);
        }

        public JsonObject GetObject()
        {
            return this._Json;
        }

        private JsonValue(string input)
        {
            System.Xml.Linq.XElement XmlObj;
            // The input is encoded as UTF-8 bytes for the reader, and the Max quotas lift the
            // reader's size limits; malformed JSON makes the reader or Load throw.
            using (var reader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(input), System.Xml.XmlDictionaryReaderQuotas.Max))
            {
                // XElementで構築
                XmlObj = System.Xml.Linq.XElement.Load(reader);
            }

            // Only a top-level JSON object is accepted; a top-level array or scalar raises
            // ArgumentException.
            if (this.GetElementType(XmlObj) != XmlType.@object)
            {
                // 入力データの型が指定されたJSONデータではありません．
                throw new ArgumentException();
            }

            _Json = new JsonObject();
            ParseXml(XmlObj, _Json);

            XmlObj = null;
        }

        private void ParseXml(System.Xml.Linq.XElement element, JsonObject current)
        {
            foreach (System.Xml.Linq.XElement XObj in element.Elements())
            {
                string name = XObj.Name.LocalName;
                XmlType xtype = GetElementType(XObj);
                // The element's local name is the member name; Add throws ArgumentException if a
                // name repeats within one object.
                switch (xtype)
                {
                    case XmlType.@string:
                    case XmlType.number:
                    case XmlType.boolean:
                        // Numbers and booleans are kept as text, so the number 17 is stored as the
                        // string "17"; GetNamedNumber and GetNamedBoolean parse it when read.
                        current.Add(name, XObj.Value);
                        break;
                    case XmlType.@object:
                        {
                            JsonObject obj = new JsonObject();
                            ParseXml(XObj, obj);
                            current.Add(name, obj);
                            break;
                        }
                    // Scalar items are stored as their text, like scalar members; other items are
                    // parsed as objects.
                    case XmlType.array:
                        {
                            JsonArray arr = new JsonArray();
                            foreach (System.Xml.Linq.XElement item in XObj.Elements())
                            {
                                XmlType itemType = GetElementType(item);
                                if (XmlType.@string == itemType || XmlType.number == itemType || XmlType.boolean == itemType)
                                {
                                    arr.Add(item.Value);
                                    continue;
                                }
                                JsonObject obj = new JsonObject();
                                ParseXml(item, obj);
                                arr.Add(obj);
                            }
                            current.Add(name, arr);
                            break;
                        }
                    // JSON null members land here and are left out of the result, so ContainsKey
                    // is false for them.
                    default:
                        break;
                }
            }
        }

        private XmlType GetElementType(System.Xml.Linq.XElement element)
        {
            // この状態のデータをparseXmlに投げているはず
            // <person type="object"><name type="string">jtest2</name><age type="number">17</age><hoge type="array">...</hoge>...</person>

            string s = element.Attribute("type").Value;
            // Enum.Parse is case-sensitive by default, so the @-prefixed enum names must match the
            // reader's lower-case type values exactly.
            return (XmlType)Enum.Parse(typeof(XmlType), s);
        }

        private enum XmlType
        {
            @string,
            number,
            boolean,
            @object,
            array,
            @null
        };
    }
}
