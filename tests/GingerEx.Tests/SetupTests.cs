/*
 * Each test starts the built setup under Mono with ProgramFiles, LOCALAPPDATA and HOME pointed at
 * temporary folders, so installs and user files land there. It reads only the setup log text
 * written after the start, to see how far the finish page got. An existing installation is faked
 * by writing Mono's on-disk registry key folder. The GingerExInstaller and GingerOffice365Lib logs
 * in the setup and copy folders show what arguments those programs received. The sync task is
 * shared with LibraryTests through the scheduler's folder in the temp path, and tests run one at a
 * time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using ElreVan.Utilities;
using GingerEx.Scheduler.Utilities;
using GingerEx.Utilities;
using TaskScheduler;
using Xunit;

namespace GingerEx.Tests
{
    /// <summary>
    /// Runs the built setup program as a user starts it, and checks what each job leaves behind.
    /// </summary>
    public class SetupTests
    {
        private static readonly string TestFolder = Path.GetDirectoryName(typeof(SetupTests).Assembly.Location);
        /// <summary>
        /// Climbs five levels from the test output folder and into the setup's net48 output of the
        /// same configuration. For example, repo/tests/GingerEx.Tests/bin/Debug/net48 gives
        /// repo/src/GingerExSetup/bin/Debug/net48.
        /// </summary>
        private static readonly string SetupFolder = Path.GetFullPath(Path.Combine(TestFolder, "..", "..", "..", "..", "..", "src", "GingerExSetup", "bin", new DirectoryInfo(TestFolder).Parent.Name, "net48"));
        /// <summary>
        /// The setup's assembly version, which the installer is expected to receive after s or u.
        /// </summary>
        private static readonly string Version = AssemblyName.GetAssemblyName(Path.Combine(SetupFolder, "GingerExSetup.exe")).Version.ToString();
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own home folder, used as the
        /// setup's HOME and LOCALAPPDATA.
        /// </summary>
        private readonly string home = LibraryTests.NewFolder();

        /// <summary>
        /// The product's key under HKLM's Uninstall key, as Mono keeps it. The registry is used
        /// through this folder, since Mono's registry caches keys in each process.
        /// </summary>
        private static readonly string ProductKey = Path.Combine("/etc/mono/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall", Constants.ElreVanGingerEx.ToLowerInvariant());

        private static void Register(string installed)
        {
            Directory.CreateDirectory(ProductKey);
            // Writes the InstallLocation value the setup reads for the product, so it finds an
            // installation at that folder.
            File.WriteAllText(Path.Combine(ProductKey, "values.xml"), "<values><value name=\"InstallLocation\" type=\"expand\">" + installed + "</value></values>");
        }

        /// <summary>
        /// Starts the setup and, for a window, waits until the finish page has shown that many
        /// messages; returns what the setup logged meanwhile.
        /// </summary>
        private string RunSetup(int messages, string programFiles, params string[] args)
        {
            string log = Path.Combine(SetupFolder, "GingerExSetup.log");
            // The setup log is shared across runs, so reading starts at its length before this
            // start.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            // Each argument is quoted so that a path with spaces stays one argument.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "GingerExSetup.exe " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = SetupFolder,
                UseShellExecute = false
            };
            // SetupProcessInfo expands %ProgramFiles%, so this decides where a fresh install goes.
            startInfo.EnvironmentVariables["ProgramFiles"] = programFiles;
            // Moves the user's folders, such as the desktop and the converter copy, into the
            // test's own home.
            startInfo.EnvironmentVariables["LOCALAPPDATA"] = home;
            startInfo.EnvironmentVariables["HOME"] = home;
            string text = string.Empty;
            using (Process setup = Process.Start(startInfo))
            {
                // Polls every 100 ms for up to 60 seconds, until the setup exits or its log shows
                // that many returns from SetProgressMessage. With 0 messages the condition fails
                // at once, and only WaitForExit below waits.
                for (int i = 0; i < 600 && !setup.HasExited && Regex.Matches(text, @"SetProgressMessage\(System.String\)Exiting").Count < messages; i++)
                {
                    Thread.Sleep(100);
                    if (!File.Exists(log))
                    {
                        continue;
                    }
                    // ReadWrite sharing is needed because the setup keeps writing the log.
                    using (FileStream stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        stream.Position = start;
                        text = new StreamReader(stream).ReadToEnd();
                    }
                }
                // A run that waits for messages leaves its window open, so it is killed. A run
                // with 0 messages must exit by itself.
                if (messages > 0)
                {
                    setup.Kill();
                }
                setup.WaitForExit();
            }
            return text;
        }

        /// <summary>
        /// The last line a stand-in recorded, waiting a while for one that starts as expected.
        /// </summary>
        private static string LastLine(string log, string expectedStart = null)
        {
            string last = string.Empty;
            // Retries for up to 5 seconds, since a program may write its line after the setup has
            // moved on.
            for (int i = 0; i < 50; i++)
            {
                last = File.Exists(log) ? File.ReadAllLines(log).LastOrDefault() ?? string.Empty : string.Empty;
                // With no expected start, the first read is returned as it is.
                if (expectedStart == null || last.StartsWith(expectedStart))
                {
                    break;
                }
                Thread.Sleep(100);
            }
            return last;
        }

        private static string InstallerArgument(string expected = null)
        {
            // With no expected start this returns at once. Callers use that to note the last line
            // before a run.
            return LastLine(Path.Combine(SetupFolder, "GingerExInstaller.log"), expected);
        }

        [Fact]
        public void FreshInstallCopiesTheSetupRecordsTheTimeRunsTheInstallerAndSchedulesTheSync()
        {
            // Without the product key the setup sees no earlier installation and does a fresh
            // install.
            if (Directory.Exists(ProductKey))
            {
                Directory.Delete(ProductKey, true);
            }
            LibraryTests.DeleteTask();
            string programFiles = LibraryTests.NewFolder();
            DateTime before = DateTime.UtcNow.AddSeconds(-1);

            string log = RunSetup(2, programFiles);

            // A fresh install goes to ElreVan/GingerEx under the ProgramFiles folder given to the
            // setup.
            string installed = Path.Combine(programFiles, "ElreVan", "GingerEx");
            Assert.Contains("Unrestricted", log);
            Assert.True(File.Exists(Path.Combine(installed, "GingerExSetup.exe")));
            string settings = File.ReadAllText(Path.Combine(installed, "InstallSettings.dat"));
            Assert.InRange(XMLSerializerUtil.GetObjectFromXML<InstallSettings>(settings).InstalledTime.Value, before, DateTime.UtcNow);
            // The installer must receive s followed by the setup's version.
            Assert.Equal("s" + Version, InstallerArgument("s" + Version));
            Task task = new ScheduledTasks().OpenTask(LibraryTests.TaskName);
            Assert.Equal(Path.Combine(installed, "GingerEx.exe"), task.ApplicationName);
            Assert.Equal(LibraryTests.TaskName, task.Parameters);
            Assert.Equal(720u, task.Triggers[0].IntervalMinutes);
        }

        [Fact]
        public void UpdateStopsTheProgramAndKeepsTheInstallTimeAndTheTaskInterval()
        {
            string installed = LibraryTests.NewFolder();
            // The existing installation has an install time, a 6-hour interval and a registry
            // entry. The installer's last argument is noted so the test can show the update does
            // not start it.
            InstallSettings.Save(installed, new InstallSettings { InstalledTime = new DateTime(2020, 1, 2, 3, 4, 5) });
            LibraryTests.DeleteTask();
            ScheduleTaskUtil.UpdateScheduleInterval(6);
            Register(installed);
            string installerArgument = InstallerArgument();
            // A native program named as the product's, running from the installation folder.
            File.Copy("/bin/sleep", Path.Combine(installed, "GingerEx"));
            // It sleeps for 300 seconds, far longer than the test, so exiting within 5 seconds
            // shows the update stopped it.
            Process running = Process.Start(Path.Combine(installed, "GingerEx"), "300");
            try
            {
                // A new, unused ProgramFiles folder is passed, so the installed files must come
                // from the registered folder.
                RunSetup(2, LibraryTests.NewFolder());

                Assert.True(running.WaitForExit(5000));
                Assert.True(File.Exists(Path.Combine(installed, "GingerExSetup.exe")));
                string settings = File.ReadAllText(Path.Combine(installed, "InstallSettings.dat"));
                Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), XMLSerializerUtil.GetObjectFromXML<InstallSettings>(settings).InstalledTime);
                Assert.Equal(6, ScheduleTaskUtil.GetScheduleInterval());
                Assert.Equal(installerArgument, InstallerArgument());
            }
            finally
            {
                // The product key is removed and the process killed whatever the outcome, so later
                // tests start with no installation.
                Directory.Delete(ProductKey, true);
                if (!running.HasExited)
                {
                    running.Kill();
                }
            }
        }

        [Fact]
        public void UninstallRemovesTheFolderShortcutEntryAndTask()
        {
            // An installation with one file, a desktop shortcut in the test's home, a product
            // entry and the sync task. -u and the folder are passed, as the uninstall shortcut
            // does.
            string installed = LibraryTests.NewFolder();
            File.WriteAllText(Path.Combine(installed, "GingerEx.dll"), "");
            string shortcut = Path.Combine(Directory.CreateDirectory(Path.Combine(home, "Desktop")).FullName, "GingerEx.lnk");
            File.WriteAllText(shortcut, "");
            Register(installed);
            ScheduleTaskUtil.InitializeGETasks(installed);

            RunSetup(4, LibraryTests.NewFolder(), "-u", installed);

            Assert.False(Directory.Exists(installed));
            Assert.False(File.Exists(shortcut));
            Assert.False(Directory.Exists(ProductKey));
            Assert.Null(new ScheduledTasks().OpenTask(LibraryTests.TaskName));
            // The installer must receive u followed by the setup's version.
            Assert.Equal("u" + Version, InstallerArgument("u" + Version));
        }

        [Fact]
        public void Macro2VbaCopiesTheConverterAndStartsItFromTheCopy()
        {
            // Macro2VBA runs with 0 messages, so the setup must exit by itself.
            RunSetup(0, LibraryTests.NewFolder(), "Macro2VBA");

            string libFolder = Path.Combine(home, "GingerOffice365Lib");
            // The converter and its two libraries must be copied byte for byte into
            // GingerOffice365Lib under the home folder.
            foreach (string file in new[] { "GingerOffice365Lib.dll", "Microsoft.ApplicationInsights.dll", "GingerTemplateMaker.dll" })
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(SetupFolder, file)), File.ReadAllBytes(Path.Combine(libFolder, file)));
            }
            // The converter logs its own path and then its arguments. So the line must show it ran
            // from the copy and received "Gingerfolder =" followed by the setup folder.
            string started = Path.Combine(libFolder, "GingerOffice365Lib.dll") + " Gingerfolder = " + SetupFolder + " ";
            Assert.StartsWith(started, LastLine(Path.Combine(libFolder, "GingerOffice365Lib.log"), started));
        }
    }
}
