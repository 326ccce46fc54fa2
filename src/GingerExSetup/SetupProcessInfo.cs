using System;
using System.IO;
using System.Reflection;

namespace GingerExSetup
{
    public enum SetupMode
    {
        Install,
        Update,
        UnInstall
    }

    public static class SetupProcessInfo
    {
        /// <summary>
        /// Program sets it for an update or an uninstall; a fresh install goes to this folder under Program Files.
        /// </summary>
        public static string InstallationPath { get; set; } = Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramFiles%"), SetupConstants.elrevanPath, "GingerEx");

        /// <summary>
        /// The folder the setup runs from, whose files are installed.
        /// </summary>
        public static string SourcePath { get; set; } = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static SetupMode Mode { get; set; }
    }
}
