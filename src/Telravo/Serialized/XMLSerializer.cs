/*
 * Static helpers that turn objects into indented XML text with XmlSerializer and read them back,
 * plus a UTF-8 encoder for strings.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
namespace Telravo.Serialized
{
    public class XMLSerializer
    {
        public  static byte[] StringToUTF8ByteArray(string xmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // GetBytes returns the raw UTF-8 bytes with no byte-order mark.
            return encoding.GetBytes(xmlString);

        }
        public static string SerializeToXML<T>(T objectToSerialize)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings {
                Encoding = Encoding.UTF8,
                Indent = true
            };
            // Disposing the writer at the end of the using block flushes it, so the StringBuilder
            // is complete before ToString runs.
            using (XmlWriter stringWriter = XmlWriter.Create(sb, settings))
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T));
                ser.Serialize(stringWriter, objectToSerialize);
            }
            return sb.ToString();
        }

        public static T DeserializeFromXML<T>(string xmlString) where T : class
        {
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T));
            // DTDs are prohibited and no resolver is set, so the input cannot pull in external
            // entities or files.
            XmlReaderSettings readerSettings = new XmlReaderSettings {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };

            // Read as text: the declaration SerializeToXML writes says utf-16, which UTF-8 bytes fail.
            using (XmlReader reader = XmlReader.Create(new StringReader(xmlString), readerSettings))
            {
                // Deserialize throws InvalidOperationException on malformed XML; as T yields null
                // only when the result is not a T.
                return ser.Deserialize(reader) as T;
            }
        }
    }
}
