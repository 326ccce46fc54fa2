/*
 * Converts objects to and from XML strings or files with XmlSerializer, optionally overriding the
 * root element. Empty XML or a missing file yields default(T), and a null instance given to
 * GetXMLFromObject yields an empty string. Malformed XML still throws from Deserialize.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace ElreVan.Utilities
{
    public class XMLSerializerUtil
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetObjectFromXML<T>(string xml)
        {
            return GetObjectFromXML<T>(xml, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetObjectFromXML<T>(string xml, XmlRootAttribute xmlRootAttribute)
        {
            T result = default(T);
            if (string.IsNullOrEmpty(xml) == false)
            {
                XmlSerializer xs = null;

                // Without an override, the root element name comes from T's own mapping; the
                // attribute lets XML with a different root name be read.
                if (xmlRootAttribute == null)
                {
                    xs = new XmlSerializer(typeof(T));
                }
                else
                {
                    xs = new XmlSerializer(typeof(T), xmlRootAttribute);
                }

                using (var sr = new StringReader(xml))
                {
                    result = (T)xs.Deserialize(sr);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetXMLFromObject(object instance)
        {
            return GetXMLFromObject(instance, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetXMLFromObject(object instance, XmlRootAttribute xmlRootAttribute)
        {
            string resultXML = string.Empty;

            if (instance != null)
            {
                XmlSerializer xs = null;

                if (xmlRootAttribute == null)
                {
                    // Serializes by the runtime type, so a derived object passed as its base type
                    // keeps its derived members.
                    xs = new XmlSerializer(instance.GetType());
                }
                else
                {
                    xs = new XmlSerializer(instance.GetType(), xmlRootAttribute);
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    xs.Serialize(ms, instance);
                    // Rewinds after writing; without this, ReadToEnd would start at the end of the
                    // stream and return an empty string.
                    ms.Position = 0;
                    resultXML = new StreamReader(ms).ReadToEnd();
                }
            }

            return resultXML;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetObjectFromFile<T>(string filePath)
        {
            T result = default(T);
            // A missing file returns default(T), which is null for reference types.
            if (File.Exists(filePath))
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                using (var sr = new StreamReader(filePath))
                {
                    result = (T)xs.Deserialize(sr);
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveFileFromObject(object instance, string filePath)
        {
            // Unlike GetXMLFromObject, a null instance throws here; the StreamWriter replaces any
            // existing file.
            XmlSerializer xs = new XmlSerializer(instance.GetType());
            using (StreamWriter streamWriter = new StreamWriter(filePath))
            {
                xs.Serialize(streamWriter, instance);
            }
        }
    }
}
