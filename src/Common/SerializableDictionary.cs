/*
 * Lets a Dictionary take part in XmlSerializer by writing each entry as a serialized KeyValue
 * element and reading those elements back with Add. Both directions build an XmlSerializer for the
 * nested KeyValue type. The enclosing element belongs to the caller's serializer; ReadXml consumes
 * its start and end tags itself.
 */
#region using

using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#endregion

namespace Pelvitia.MyCloudBoard.Device.Desktop.Common
{
  /// <summary>
  /// シリアライズ可能なディクショナリ
  /// </summary>
  /// <typeparam name="Tkey">キーの型</typeparam>
  /// <typeparam name="Tvalue">値の型</typeparam>
  public class SerializableDictionary<Tkey, Tvalue> : Dictionary<Tkey, Tvalue>,
                                                      IXmlSerializable
  {
    /// <summary>
    /// スキーマを取得する
    /// </summary>
    /// <returns>XmlSchema</returns>
    public XmlSchema GetSchema()
    {
      // No schema is supplied; serialization relies only on ReadXml and WriteXml.
      return null;
    }

    /// <summary>
    /// デシリアライズ
    /// </summary>
    /// <param name="reader">XmlReader</param>
    public void ReadXml(XmlReader reader)
    {
      var serializer = new XmlSerializer(typeof (KeyValue));
      // This must be read before reader.Read() moves past the wrapper start tag, because a
      // self-closing wrapper has no end tag to consume.
      var isEmpty = reader.IsEmptyElement;

      reader.Read();

      if (!isEmpty)
      {
        // Each Deserialize call consumes one KeyValue element, and the loop ends at the wrapper's
        // end tag.
        while (reader.NodeType != XmlNodeType.EndElement)
        {
          var keyValue = serializer.Deserialize(reader) as KeyValue;
          if (keyValue != null)
          {
            // Add throws on a duplicate key, so XML that repeats a key fails to load.
            Add(keyValue.Key, keyValue.Value);
          }
        }

        // Consumes the wrapper end tag so the caller's reader continues after this dictionary.
        reader.Read();
      }
    }

    /// <summary>
    /// シリアライズ
    /// </summary>
    /// <param name="writer">XmlWriter</param>
    public void WriteXml(XmlWriter writer)
    {
      var serializer = new XmlSerializer(typeof (KeyValue));

      // Writes one KeyValue element per entry in enumeration order.
      foreach (var key in Keys)
      {
        serializer.Serialize(writer, new KeyValue(key, this[key]));
      }
    }

    /// <summary>
    /// キーと値を表す
    /// </summary>
    public class KeyValue
    {
      /// <summary>
      /// XmlSerializer needs this parameterless constructor to create instances during Deserialize.
      /// </summary>
      public KeyValue()
      {
      }

      public KeyValue(Tkey key, Tvalue value)
      {
        Key = key;
        Value = value;
      }

      public Tkey Key { get; set; }
      public Tvalue Value { get; set; }
    }
  }
}
