using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace GingerEx.Utilities
{
    public class XMLSerializer
    {
        /// <summary>
        /// Deserializes XML string and returns generic object
        /// </summary>
        /// <typeparam name="T">
        /// Class type to be created based on XML string
        /// </typeparam>
        /// <param name="xml">
        /// XML string
        /// </param>
        /// <returns>
        /// Generic object of <typeparamref name="T"/>
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetObjectFromXML<T>(string xml)
        {
            T result;
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // A null xml makes StringReader throw ArgumentNullException. Malformed XML makes
            // Deserialize throw InvalidOperationException.
            using (StringReader stringReader = new StringReader(xml))
            {
                result = (T)serializer.Deserialize(stringReader);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetXMLFromObject(object instance)
        {
            string xmlString = null;
            // A null instance throws NullReferenceException here. The runtime type is used, so
            // derived-class members are written.
            XmlSerializer ser = new XmlSerializer(instance.GetType());
            using (MemoryStream memStream = new MemoryStream())
            {
                ser.Serialize(memStream, instance);
                // Rewinds the stream after writing, otherwise ReadToEnd would return nothing.
                memStream.Position = 0;
                xmlString = new StreamReader(memStream).ReadToEnd();
            }
            return xmlString;
        }
    }
}
