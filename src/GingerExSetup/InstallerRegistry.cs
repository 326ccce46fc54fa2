/*
 * Keeps the product's entry under the machine-wide Uninstall registry key that Windows reads for
 * its installed programs list. Every method opens that key for writing through GetHomeKey, then
 * opens, creates or deletes a subkey named after the product. RegisterComponent deletes any
 * existing subkey before creating a new one, so values from an earlier install do not survive. The
 * other public methods act only when that subkey exists, and writing under LocalMachine typically
 * needs administrator rights.
 */
using ElreVan.Utilities;
using Microsoft.Win32;
using System;

namespace GingerExSetup
{
    /// <summary>
    /// Holds no state; every call opens and disposes its own registry keys.
    /// </summary>
    public class InstallerRegistry
    {
        /// <summary>
        /// Replaces the product's subkey with a new one holding the six display values. Failures
        /// are logged and rethrown, so a caller such as the install worker stops at this step.
        /// </summary>
        public static void RegisterComponent(string productName, string installLocation, string displayicon, string uninstallString, string DisplayVersion)
        {
            Tracer.LogEntrace(productName, installLocation, uninstallString, DisplayVersion);
            try
            {
                using (RegistryKey installerKey = GetHomeKey())
                {
                    using (RegistryKey prdKey = installerKey.OpenSubKey(productName))
                    if (prdKey != null)
                    {
                        // DeleteSubKey throws if the product key has subkeys of its own; that
                        // lands in the catch below.
                        installerKey.DeleteSubKey(productName);
                    }
                    using (RegistryKey prdKey = installerKey.CreateSubKey(productName))
                    {
                        CreateInstallerEntries(prdKey, productName, installLocation, displayicon, uninstallString, DisplayVersion);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                throw ex;
            }
            Tracer.LogExit();
        }

        private static void CreateInstallerEntries(RegistryKey prdKey, string productName, string installLocation, string displayicon, string uninstallString,string DisplayVersion)
        {
            Tracer.LogEntrace();
            // Install location and uninstall string are stored as expandable strings, so
            // environment variables in them are expanded when read; the others are plain strings.
            prdKey.SetValue("DisplayName", productName, RegistryValueKind.String);
            prdKey.SetValue("Publisher", "ElreVan technologies", RegistryValueKind.String);
            prdKey.SetValue("InstallLocation", installLocation, RegistryValueKind.ExpandString);
            prdKey.SetValue("DisplayIcon", displayicon, RegistryValueKind.String);
            prdKey.SetValue("UninstallString", uninstallString, RegistryValueKind.ExpandString);
            prdKey.SetValue("DisplayVersion", DisplayVersion, RegistryValueKind.String);
            Tracer.LogExit();
        }

        //Should be using Admin Access
        public static void UnregisterComponent(string productName)
        {
            // Has no catch, so registry errors reach the caller; an absent product subkey is not
            // an error and leaves the registry unchanged.
            Tracer.LogEntrace(productName);
            using (RegistryKey installerKey = GetHomeKey())
            using (RegistryKey prdKey = installerKey.OpenSubKey(productName))
            if (prdKey != null)
            {
                installerKey.DeleteSubKey(productName);
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Returns true only when the product's subkey exists; its values are not checked.
        /// </summary>
        public static bool IsProductInstalled(string productName)
        {
            Tracer.LogEntrace(productName);
            bool success = false;
            using (RegistryKey installerKey = GetHomeKey())
            using (RegistryKey prdKey = installerKey.OpenSubKey(productName))
            if (prdKey != null)
            {
                success = true;
            }
            Tracer.LogExit(success);
            return success;
        }

        /// <summary>
        /// Returns an empty string when the product subkey is absent.
        /// </summary>
        public static string GetProductInstalledLocation(string productName)
        {
            Tracer.LogEntrace(productName);
            string location = string.Empty ;
            using (RegistryKey installerKey = GetHomeKey())
            using (RegistryKey prdKey = installerKey.OpenSubKey(productName))
            if (prdKey != null)
            {
                // Reads the value that CreateInstallerEntries stores under InstallLocation.
                location = prdKey.GetValue("InstallLocation").ToString();
            }
            Tracer.LogExit(location);
            return location;
        }

        /// <summary>
        /// Opens the key writable and returns it for the caller to dispose; OpenSubKey returns null
        /// if the key does not exist.
        /// </summary>
        public static RegistryKey GetHomeKey()
        {

                string targetInstallerPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            return Registry.LocalMachine.OpenSubKey(targetInstallerPath, true);
        }
    }
}
