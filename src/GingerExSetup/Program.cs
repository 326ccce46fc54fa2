/*
 * Entry point of the setup tool, which picks one of three paths from its command-line arguments.
 * With more than one argument it runs the setup form in uninstall mode. With a first argument of
 * "Macro2VBA" it copies three libraries from the executable's folder into a folder under local app
 * data and starts one of them. Otherwise it checks the registry and runs the form in update or
 * install mode. The mode, and any path, are written to the static SetupProcessInfo before
 * Application.Run.
 */
using System;
using System.Windows.Forms;
using ElreVan.Utilities;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Linq;

namespace GingerExSetup
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] arg)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Tracer.InitializeTracer();


            // This test comes first, so any call with two or more arguments uninstalls, even when
            // the first argument is "Macro2VBA"; arg[0] is not read here and arg[1] is taken as
            // the installation path.
            if (arg.Length >1)
            {
                SetupForm setupForm = new SetupForm();
                Tracer.Log("Un-Installing GingerEx. Please wait...");
                SetupProcessInfo.InstallationPath = arg[1];
                SetupProcessInfo.Mode = SetupMode.UnInstall;
                Application.Run(setupForm);
            }
            else if (arg.Count()>0 && arg[0].Equals("Macro2VBA", StringComparison.OrdinalIgnoreCase))
            {
                // %LOCALAPPDATA% is expanded to the current user's local application data folder,
                // so each Windows user gets a separate copy of the library folder.
                string GingerExLibFolder = Path.Combine(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%"), "GingerOffice365Lib");

                if (!Directory.Exists(GingerExLibFolder))
                {
                    Directory.CreateDirectory(GingerExLibFolder);
                }

                //copy files to folder
                  string StartDir = Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location);

                // The final true lets each copy overwrite an existing file, so running this path
                // again replaces the libraries with the ones shipped beside the executable.
                File.Copy(  Path.Combine( StartDir , "GingerOffice365Lib.dll") , Path.Combine(GingerExLibFolder, "GingerOffice365Lib.dll") ,true);
                File.Copy(Path.Combine(StartDir, "Microsoft.ApplicationInsights.dll"), Path.Combine(GingerExLibFolder, "Microsoft.ApplicationInsights.dll"), true);
                File.Copy(Path.Combine(StartDir, "GingerTemplateMaker.dll"), Path.Combine(GingerExLibFolder, "GingerTemplateMaker.dll"), true);

                // The argument string carries the executable's start folder and a fixed converter
                // folder path as name=value pairs.
                Process.Start(Path.Combine(GingerExLibFolder, "GingerOffice365Lib.dll"), " Gingerfolder = " + StartDir + " Folderpath="+ @"c:\Automation\MacroConvertorFolder");
            }
            else
            {
                if (InstallerRegistry.IsProductInstalled(SetupConstants.GingerExForOffice365))
                {
                    // For an update, the installation path comes from the registry entry of the
                    // existing product; the install branch sets only the mode.
                    SetupProcessInfo.InstallationPath = InstallerRegistry.GetProductInstalledLocation(SetupConstants.GingerExForOffice365);
                    SetupProcessInfo.Mode = SetupMode.Update;
                    Application.Run(new SetupForm());
                }
                else
                {
                    SetupProcessInfo.Mode = SetupMode.Install;
                    Application.Run(new SetupForm());
                }
            }

        }
    }
}
