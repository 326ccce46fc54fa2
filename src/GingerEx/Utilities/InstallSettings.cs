/*
 * Persists the installation time as an encrypted string in an XML file beside the executing
 * assembly. Load reads that file or, when there is none, stamps the current UTC time and writes a
 * new file. Save writes a given instance into a chosen directory, and both take the same lock.
 */
using ElreVan.Utilities;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;


namespace GingerEx.Utilities
{
    public class InstallSettings
    {
        [XmlElement("InstalledTime")]
        public string EncryptedDate = string.Empty;

        [XmlIgnore]
        public DateTime? InstalledTime
        {
            get
            {
                // An empty decrypted string yields null. Any other text must match the format
                // exactly, or ParseExact throws FormatException.
                string decryptedDate = SecurityUtil.GetDecryptedString(this.EncryptedDate);

                DateTime? value = null;
                if (!string.IsNullOrEmpty(decryptedDate))
                {
                    value = DateTime.ParseExact(decryptedDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                return value;
            }
            set
            {
                // Assigning null throws InvalidOperationException from value.Value, so the time
                // cannot be cleared through this property.
                string dateToString = value.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                this.EncryptedDate = SecurityUtil.GetEncryptedString(dateToString);
            }
        }

        [XmlIgnore]
        public static string XMLPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "InstallSettings.dat");

        static readonly object myLock = new object();

        public static InstallSettings Load()
        {

            Tracer.LogEntrace();
            lock (myLock)
            {
                InstallSettings result = new InstallSettings(); ;
                if (File.Exists(XMLPath))
                {
                    string xmlString = XElement.Load(XMLPath).ToString();
                    result = XMLSerializerUtil.GetObjectFromXML<InstallSettings>(xmlString);
                }
                else
                {
                    // The first call with no file records DateTime.UtcNow and saves it, so later
                    // calls return that same stored time.
                    result.InstalledTime = DateTime.UtcNow;
                    string xmlString = XMLSerializerUtil.GetXMLFromObject(result);
                    XElement.Parse(xmlString).Save(XMLPath);
                }

                Tracer.LogExit(result.InstalledTime);
                return result;
            }
        }

        public static void Save(string installPath, InstallSettings installSettings)
        {
            lock (myLock)
            {
                Tracer.LogEntrace(installSettings.InstalledTime);
                // Writes under installPath, not XMLPath. Load reads only the file beside the
                // assembly, so the two match only when installPath is that directory.
                string xmlPath = Path.Combine(installPath, "InstallSettings.dat");
                string xmlString = XMLSerializerUtil.GetXMLFromObject(installSettings);
                XElement.Parse(xmlString).Save(xmlPath);
                Tracer.LogExit();
            }
        }


    }
}
