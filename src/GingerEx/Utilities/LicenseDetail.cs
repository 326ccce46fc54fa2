/*
 * Describes one license and keeps a list of them in an XML file beside the executing assembly.
 * Terms and AppliedScopesStr are the serialized forms of the LicenseTerms dictionary and the
 * AppliedScopes list, joined with fixed separators. Load reads the file or creates an empty one,
 * while Save and RemoveLicense load the whole list, change it and rewrite the file under the same
 * lock. LicenseKeyGenerator derives a dashed key from a SHA-256 hash of the descriptive fields.
 */
using GingerEx.Utilities;
using ElreVan.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace GingerEx.Utilities
{
    public class LicenseDetail
    {
        public string LicenseType = string.Empty;

        public string LicenseName = string.Empty; //Name of the license

        public string MachineName = string.Empty;

        //Key, Value -> # of domains = 5
        public string Terms = string.Empty;

        [XmlIgnore]
        public Dictionary<string, string> LicenseTerms
        {
            // Builds a new dictionary from Terms on every read, so changing the returned
            // dictionary leaves Terms as it was; store changes by assigning a whole dictionary.
            // For example, "# of Domains@#@5#@#Users@#@10" gives {"# of Domains": "5", "Users":
            // "10"}.
            get
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(Terms))
                {
                    List<string> termLines = Terms.Split(new String[] { "#@#" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    string[] keyVaue = null;
                    foreach (string terms in termLines)
                    {
                        // A pair with no value is skipped, and a repeated key keeps its last
                        // value. Text after a second "@#@" inside one pair is dropped.
                        keyVaue = terms.Split(new String[] { "@#@" }, StringSplitOptions.RemoveEmptyEntries);
                        if (keyVaue.Length > 1)
                        {
                            dic[keyVaue[0]] = keyVaue[1];
                        }
                    }
                }

                return dic;
            }
            set
            {
                // Writes each pair as key@#@value and joins the pairs with #@#, the inverse of the
                // getter. A key or value that contains either separator does not read back the
                // same.
                List<string> termLines = new List<string>();
                string termline = string.Empty;
                foreach (KeyValuePair<string, string> KVP in value)
                {
                    termline = KVP.Key + "@#@" + KVP.Value;
                    termLines.Add(termline);
                }
                this.Terms = string.Join("#@#", termLines.ToArray());
            }
        }

        public string LicenseKey = string.Empty; //SHA Key

        public string ValidFrom = string.Empty;

        public string ValidTo = string.Empty;

        public string SupportValidFrom = string.Empty;

        public string SupportValidTo = string.Empty;

        public bool IsValid;

        public string LicenseStatus = string.Empty;

        [XmlIgnore]
        public bool IsProductLicense
        {
            get
            {
                // True only when both strings are non-empty; the dates are not parsed or compared
                // here.
                if (!string.IsNullOrEmpty(this.ValidFrom) && !string.IsNullOrEmpty(this.ValidTo))
                {
                    return true;
                }
                return false;
            }
        }

        [XmlIgnore]
        public bool IsSupportLicense
        {
            get
            {
                if (!string.IsNullOrEmpty(this.SupportValidFrom) && !string.IsNullOrEmpty(this.SupportValidTo))
                {
                    return true;
                }
                return false;
            }
        }

        public int NumberOfDomains
        {
            get
            {
                int count = 0;
                // A missing term, or text that is not an integer, gives 0, since TryParse leaves
                // count at 0 on failure. Each read parses Terms again through LicenseTerms.
                if (LicenseTerms.Keys.Contains("# of Domains"))
                {
                    int.TryParse(LicenseTerms["# of Domains"], out count);
                }
                return count;
            }
        }


        [XmlIgnore]
        public static string XMLPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GingerEx.dat");

        public string AppliedScopesStr = string.Empty;

        [XmlIgnore]
        public List<string> AppliedScopes
        {
            // Returns a fresh list, so adding to it has no effect until the list is assigned back.
            // Empty segments between separators are dropped.
            get
            {
                List<string> result = new List<string>();
                if (!string.IsNullOrEmpty(AppliedScopesStr))
                {
                    result= AppliedScopesStr.Split(new String[] { "#@#" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
                return result;
            }
            set
            {
                AppliedScopesStr = string.Join("#@#", value.ToArray());
            }
        }

        static readonly object myLock = new object();

        public static List<LicenseDetail> Load()
        {

            Tracer.LogEntrace();
            lock (myLock)
            {
                List<LicenseDetail> result = new List<LicenseDetail>();
                if (File.Exists(XMLPath))
                {
                    string xmlString = XElement.Load(XMLPath).ToString();
                    result = XMLSerializerUtil.GetObjectFromXML<List<LicenseDetail>>(xmlString);
                }
                else
                {
                    // With no file, an empty list is serialized and saved, so the file exists
                    // after the first call.
                    string xmlString = XMLSerializerUtil.GetXMLFromObject(result);
                    XElement.Parse(xmlString).Save(XMLPath);
                }

                Tracer.LogExit(result.Count);
                return result;
            }
        }

        public static void Save(LicenseDetail licenseDetail)
        {
            lock (myLock)
            {
                Tracer.LogEntrace(licenseDetail.LicenseName, licenseDetail.Terms);
                // Load takes the same lock again. C# locks are reentrant on one thread, so this
                // nested call does not block.
                List<LicenseDetail> licenseDetail_List = Load();
                // Removes every entry whose LicenseName matches with a case-sensitive comparison
                // before adding, so names stay unique and the saved license ends up last in the
                // list.
                licenseDetail_List.RemoveAll(a => a.LicenseName.Equals(licenseDetail.LicenseName));
                licenseDetail_List.Add(licenseDetail);
                string xmlString = XMLSerializerUtil.GetXMLFromObject(licenseDetail_List);
                XElement.Parse(xmlString).Save(XMLPath);
                Tracer.LogExit();
            }
        }

        public static void RemoveLicense(string licenseID)
        {
            lock (myLock)
            {
                Tracer.LogEntrace(licenseID);
                List<LicenseDetail> licenseDetail_List = Load();
                // licenseID is compared against LicenseName. With no match the list is unchanged,
                // but the file is still rewritten.
                licenseDetail_List.RemoveAll(a => a.LicenseName.Equals(licenseID));
                string xmlString = XMLSerializerUtil.GetXMLFromObject(licenseDetail_List);
                XElement.Parse(xmlString).Save(XMLPath);
                Tracer.LogExit();
            }
        }

        public static string LicenseKeyGenerator(LicenseDetail licenseDetail)
        {
            string licenseKey = string.Empty;
            // The fields are joined with no separator, so only their concatenation counts. The
            // upper-casing below makes the key ignore letter case.
            string rawString = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", licenseDetail.LicenseName, licenseDetail.MachineName, licenseDetail.LicenseType, licenseDetail.Terms, licenseDetail.ValidFrom, licenseDetail.ValidTo, licenseDetail.SupportValidFrom, licenseDetail.SupportValidTo);

            byte[] bytes = Encoding.Unicode.GetBytes(rawString.ToUpperInvariant());

            System.Security.Cryptography.SHA256 sha = new System.Security.Cryptography.SHA256CryptoServiceProvider();
            byte[] hash = sha.ComputeHash(bytes);

            StringBuilder str = new StringBuilder();
            // A SHA-256 hash is 32 bytes, which gives 64 hex characters here.
            foreach (byte s in hash)
            {
                str.Append(s.ToString("X2"));
            }
            // Each insert index counts the dashes already added, so a dash lands after every five
            // hex characters. Keeping 29 characters gives five groups of five, shaped like
            // XXXXX-XXXXX-XXXXX-XXXXX-XXXXX.
            str.Insert(5, '-');
            str.Insert(11, '-');
            str.Insert(17, '-');
            str.Insert(23, '-');
            licenseKey = str.ToString(0, 29);

            return licenseKey;


        }



    }
}
