/*
 * Adds XML serialization to Dictionary by writing each entry as a KeyValue element and reading
 * such elements back in.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Engine {
    public class SerializableDictionary<Tkey, Tvalue> : System.Collections.Generic.Dictionary<Tkey, Tvalue>, System.Xml.Serialization.IXmlSerializable {
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null; // XmlSchema省略
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            var keyValueSerializer = new System.Xml.Serialization.XmlSerializer(typeof(KeyValue));
            // An empty element has no end tag, so after stepping past it there is nothing left to
            // read; without this check the loop would consume the parent's nodes.
            var wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty) {
                return;
            }

            while (reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                var keyValue = keyValueSerializer.Deserialize(reader) as KeyValue;
                if (keyValue != null) {
                    // Add throws ArgumentException on a duplicate key, so repeated entries in the
                    // XML abort the read.
                    base.Add(keyValue.Key, keyValue.Value);
                }
            }
            // Steps past the dictionary's end tag so the caller's reader continues at the next
            // sibling.
            reader.Read();
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            var keyValueSerializer = new System.Xml.Serialization.XmlSerializer(typeof(KeyValue));
            foreach (var key in base.Keys) {
                keyValueSerializer.Serialize(writer, new KeyValue(key, base[key]));
            }
        }

        public class KeyValue {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to create entries while reading.
            /// </summary>
            public KeyValue() { }
            public KeyValue(Tkey key, Tvalue value) {
                this.Key = key;
                this.Value = value;
            }
            public Tkey Key { get; set; }
            public Tvalue Value { get; set; }
        }
    }
}
