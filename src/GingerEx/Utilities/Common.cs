/*
 * Supplies fixed file locations beside the executing assembly and two lookup tables keyed by the
 * same profile property names. Each table is filled on its first read. Later reads return the same
 * static dictionary, so a caller that adds or removes entries changes what every later caller
 * sees.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Reflection;

namespace GingerEx.Utilities
{
    public class Common
    {
        private static string summaryFilePath = null;

        /// <summary>
        /// Built on first read from the directory of the executing assembly and cached in
        /// summaryFilePath, so the path is worked out only once.
        /// </summary>
        public static string SummaryFilePath
        {
            get
            {
                if (summaryFilePath == null)
                {
                   summaryFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Summary.txt");

                }
                return summaryFilePath;
            }
        }

        /// <summary>
        /// Unlike SummaryFilePath, this path is computed when the class is first initialized, not
        /// on first read.
        /// </summary>
        public static string ResourceFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SetupResources.dat");

        private static Dictionary<string, string> _ADProfile = new Dictionary<string, string>();

        /// <summary>
        /// Maps each profile property key to the name used for it in this profile, for example
        /// CustomerIDNumber to EmployeeID and LicenseValidFrom to whenCreated.
        /// </summary>
        public static Dictionary<string, string> ADProfileProperties
        {
            get
            {
                // A count of zero triggers the fill, so an empty dictionary, new or cleared by a
                // caller, gets all fourteen entries again on the next read. A dictionary with only
                // some entries removed is not refilled.
                if (_ADProfile.Count == 0)
                {
                    _ADProfile.Add("CEXTrialName", "AutomationTrial");
                    _ADProfile.Add("EmailAddress", "SupportEmail");
                    _ADProfile.Add("CompanyPhone", "CompanyPhone");
                    _ADProfile.Add("StateProvince", "StateProvince");
                    _ADProfile.Add("CountryOrRegion", "CountryOrRegion");
                    _ADProfile.Add("SharedMailbox", "C_CEXTrial");
                    _ADProfile.Add("CompanyURL", "CompanyURL");
                    _ADProfile.Add("CustomerIDNumber", "EmployeeID");
                    _ADProfile.Add("GroupDisplayName", "Group");
                    _ADProfile.Add("Organization", "Company");
                    _ADProfile.Add("DomainCapacity", "physicalDeliveryOfficeName");
                    _ADProfile.Add("MachineSpecifications", "Wl_C_CEX_Trial_Receiver");
                    _ADProfile.Add("LicenseValidFrom", "whenCreated");
                    _ADProfile.Add("LicenseValidTo", "homePostalAddress");
                }
                return _ADProfile;
            }
        }

        private static Dictionary<string, string> _office365 = new Dictionary<string, string>();

        /// <summary>
        /// Has the same fourteen keys as ADProfileProperties, each mapped to itself, plus
        /// UserSpecifications. That key has no entry in the other table, so looking it up there
        /// misses.
        /// </summary>
        public static Dictionary<string, string> Office365ProfileProperties
        {
            get
            {
                if (_office365.Count == 0)
                {
                    _office365.Add("CEXTrialName", "CEXTrialName");
                    _office365.Add("EmailAddress", "EmailAddress");
                    _office365.Add("CompanyPhone", "CompanyPhone");
                    _office365.Add("StateProvince", "StateProvince");
                    _office365.Add("CountryOrRegion", "CountryOrRegion");
                    _office365.Add("SharedMailbox", "SharedMailbox");
                    _office365.Add("CompanyURL", "CompanyURL");
                    _office365.Add("CustomerIDNumber", "CustomerIDNumber");
                    _office365.Add("GroupDisplayName", "GroupDisplayName");
                    _office365.Add("Organization", "Organization");
                    _office365.Add("DomainCapacity", "DomainCapacity");
                    _office365.Add("MachineSpecifications", "MachineSpecifications");
                    _office365.Add("LicenseValidFrom", "LicenseValidFrom");
                    _office365.Add("LicenseValidTo", "LicenseValidTo");
                    _office365.Add("UserSpecifications", "UserSpecifications");

                }
                return _office365;
            }
        }
    }
}
