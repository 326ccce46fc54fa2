using GingerEx.Utilities;

namespace GingerExSetup
{
    public static class SetupConstants
    {
        public const string SetupInProgressMessage = "Setup is in progress. Please wait...";
        public const string SetupCompletedMessage = "Setup completed.";

        /// <summary>
        /// The product's name in the registry's Uninstall key.
        /// </summary>
        public const string GingerExForOffice365 = Constants.ElreVanGingerEx;

        /// <summary>
        /// The Start Menu folder, and the folder under Program Files.
        /// </summary>
        public const string elrevanPath = "ElreVan";

        public const string GingerExExe = "GingerEx.exe";
        public const string GingerExSetupExe = "GingerExSetup.exe";
        public const string GingerExIcon = "GingerEx.ico";
        public const string UnInstallIcon = "UnInstall.ico";
        public const string GingerExShortcut = "GingerEx.lnk";
        public const string UnInstallShortcut = "Uninstall GingerEx.lnk";
        public const string GingerExProcess = "GingerEx";
        public const string GingerExConfigProcess = "GingerExConfig";

        /// <summary>
        /// The uninstall shortcut's arguments: Program.Main uninstalls the folder given as the second one.
        /// </summary>
        public static string UnInstallArg => "-u \"" + SetupProcessInfo.InstallationPath + "\"";
    }
}
