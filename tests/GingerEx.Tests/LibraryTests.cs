/*
 * Tests the shared library classes directly: install settings and license files, the scheduled
 * sync task, encryption, XML serialization, folder copies, the tracer, and the macro and profile
 * lookups. Many tests touch state that outlives them. That state includes static XMLPath
 * properties, the single scheduled task with a fixed name and the tracer's log level. So test
 * parallelization is turned off for the whole assembly, and each test first resets what it relies
 * on, as DeleteTask does for the task. SetupTests reuses NewFolder, DeleteTask and TaskName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using ElreVan.Utilities;
using GingerEx.Scheduler.Utilities;
using GingerEx.Utilities;
using log4net.Core;
using TaskScheduler;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GingerEx.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// This is the task name for GETask.DataSync: the task prefix followed by the member name.
        /// The scheduler used here stores the task as a file of this name plus .job.
        /// </summary>
        internal const string TaskName = "ELREVAN_GingerEx_Task_DataSync";

        /// <summary>
        /// A minimal type for the XML tests; XmlSerializer only handles public types, so it is a
        /// public nested class with a public field.
        /// </summary>
        public class Item
        {
            public string Name;
        }

        /// <summary>
        /// Each call makes a new empty folder with a random name under the temp path, so tests
        /// never share files.
        /// </summary>
        internal static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        /// <summary>
        /// The scheduler throws FileNotFoundException when the task is missing. This call swallows
        /// it, so a test can call this before it has checked whether the task exists.
        /// </summary>
        internal static void DeleteTask()
        {
            try { new ScheduledTasks().DeleteTask(TaskName); } catch (FileNotFoundException) { }
        }

        [Fact]
        public void InstallSettingsLoadCreatesTheFileOnceAndSaveKeepsTheTimeEncrypted()
        {
            // Deleting the default file makes Load take the path that creates it. The second Load
            // must then read back the same time instead of making a new one.
            File.Delete(InstallSettings.XMLPath);
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            DateTime? created = InstallSettings.Load().InstalledTime;
            Assert.InRange(created.Value, before, DateTime.UtcNow);
            Assert.Equal(created, InstallSettings.Load().InstalledTime);

            string folder = NewFolder();
            // Save takes a folder and writes InstallSettings.dat there. The year is missing from
            // the file text, which shows the time is not stored as plain text.
            InstallSettings.Save(folder, new InstallSettings { InstalledTime = new DateTime(2020, 5, 3, 4, 5, 6) });
            string saved = Path.Combine(folder, "InstallSettings.dat");
            Assert.DoesNotContain("2020", File.ReadAllText(saved));
            string defaultPath = InstallSettings.XMLPath;
            // Pointing the static XMLPath at the saved file lets Load read it. The finally block
            // restores the default for later tests.
            InstallSettings.XMLPath = saved;
            try { Assert.Equal(new DateTime(2020, 5, 3, 4, 5, 6), InstallSettings.Load().InstalledTime); }
            finally { InstallSettings.XMLPath = defaultPath; }
        }

        [Fact]
        public void LicenseSaveReplacesTheEntryOfTheSameNameAndRemoveDropsIt()
        {
            // Each run gets a new license file. Load on the missing file gives an empty list and
            // creates the file.
            LicenseDetail.XMLPath = Path.Combine(NewFolder(), "GingerEx.dat");
            Assert.Empty(LicenseDetail.Load());
            Assert.True(File.Exists(LicenseDetail.XMLPath));
            LicenseDetail.Save(new LicenseDetail { LicenseName = "A", Terms = "old" });
            LicenseDetail.Save(new LicenseDetail { LicenseName = "B" });
            // Saving A again removes its old entry and appends the new one at the end, so the
            // order becomes B, A and A holds "new".
            LicenseDetail.Save(new LicenseDetail { LicenseName = "A", Terms = "new" });
            List<LicenseDetail> licenses = LicenseDetail.Load();
            Assert.Equal(new[] { "B", "A" }, licenses.Select(l => l.LicenseName));
            Assert.Equal("new", licenses[1].Terms);
            LicenseDetail.RemoveLicense("A");
            Assert.Equal("B", Assert.Single(LicenseDetail.Load()).LicenseName);
        }

        [Fact]
        public void LicenseEncodesTermsAndScopesAndTellsItsKinds()
        {
            LicenseDetail license = new LicenseDetail
            {
                LicenseTerms = new Dictionary<string, string> { { "# of Domains", "5" }, { "Users", "10" } },
                AppliedScopes = new List<string> { "x.com", "y.com" }
            };
            // Terms joins each key and value with @#@ and the pairs with #@#. NumberOfDomains
            // reads the "# of Domains" value, here 5.
            Assert.Equal("# of Domains@#@5#@#Users@#@10", license.Terms);
            Assert.Equal(5, license.NumberOfDomains);
            Assert.Equal(new[] { "x.com", "y.com" }, license.AppliedScopes);

            // "no value" has no @#@, so that pair is dropped and one term is left. The value
            // "many" is not a number, so NumberOfDomains gives 0.
            license.Terms = "# of Domains@#@many#@#no value";
            Assert.Single(license.LicenseTerms);
            Assert.Equal(0, license.NumberOfDomains);

            // With no validity dates this is not a product license. Once ValidFrom and ValidTo are
            // set it is one, and it is then not a support license.
            Assert.False(license.IsProductLicense);
            license.ValidFrom = "2020-01-01";
            license.ValidTo = "2021-01-01";
            Assert.True(license.IsProductLicense);
            Assert.False(license.IsSupportLicense);
        }

        [Fact]
        public void LicenseKeyIsAGroupedHashOfTheDetailsWhateverTheirCase()
        {
            string key = LicenseDetail.LicenseKeyGenerator(new LicenseDetail { LicenseName = "Name", MachineName = "pc" });
            // The key is 25 uppercase hex digits in five groups of five, joined by hyphens. The
            // next assertions show the details are compared regardless of case, and that a
            // different machine name changes the key.
            Assert.Matches("^[0-9A-F]{5}(-[0-9A-F]{5}){4}$", key);
            Assert.Equal(key, LicenseDetail.LicenseKeyGenerator(new LicenseDetail { LicenseName = "NAME", MachineName = "PC" }));
            Assert.NotEqual(key, LicenseDetail.LicenseKeyGenerator(new LicenseDetail { LicenseName = "Name", MachineName = "pc2" }));
        }

        [Fact]
        public void InitializeCreatesTheSyncTaskOnceAndKeepsItsInterval()
        {
            // With no task present, InitializeGETasks must create one that runs GingerEx.exe in
            // the given folder, passes the task name as its parameter and repeats every 720
            // minutes (12 hours).
            DeleteTask();
            ScheduleTaskUtil.InitializeGETasks("/opt/app");
            Task task = new ScheduledTasks().OpenTask(TaskName);
            Assert.Equal(Path.Combine("/opt/app", "GingerEx.exe"), task.ApplicationName);
            Assert.Equal(TaskName, task.Parameters);
            Assert.Equal(720u, task.Triggers[0].IntervalMinutes);

            // After the interval is changed to 6 hours, a second InitializeGETasks must leave the
            // existing task alone rather than restore 12.
            ScheduleTaskUtil.UpdateScheduleInterval(6);
            ScheduleTaskUtil.InitializeGETasks("/opt/app");
            Assert.Equal(6, ScheduleTaskUtil.GetScheduleInterval());
        }

        [Fact]
        public void GetScheduleIntervalCreatesAMissingTaskAndUpdateReplacesItsTrigger()
        {
            DeleteTask();
            // GetScheduleInterval on a missing task creates it with the default 12 hours.
            // UpdateScheduleInterval takes hours and stores minutes, so 3 gives 180. It replaces
            // the trigger instead of adding one, as Assert.Single shows.
            Assert.Equal(12, ScheduleTaskUtil.GetScheduleInterval());
            Assert.NotNull(new ScheduledTasks().OpenTask(TaskName));
            ScheduleTaskUtil.UpdateScheduleInterval(3);
            Assert.Equal(180u, Assert.Single(new ScheduledTasks().OpenTask(TaskName).Triggers).IntervalMinutes);
            ScheduleTaskUtil.UpdateScheduleInterval(24);
            Assert.Equal(24, ScheduleTaskUtil.GetScheduleInterval());

            // The second delete must throw FileNotFoundException, which DeleteTask above relies on
            // catching.
            new ScheduledTasks().DeleteTask(TaskName);
            Assert.Throws<FileNotFoundException>(() => new ScheduledTasks().DeleteTask(TaskName));
        }

        [Fact]
        public void SchedulerReachesOnlyThisComputer()
        {
            // The scheduler must accept this machine's name and keep it as TargetComputer, and
            // reject any other name with ArgumentException.
            Assert.Equal(Environment.MachineName, new TaskScheduler.Scheduler(Environment.MachineName).TargetComputer);
            Assert.Throws<ArgumentException>(() => new TaskScheduler.Scheduler("no-such-computer"));
        }

        [Fact]
        public void EncryptionRoundTripsTextAndBytes()
        {
            EncryptDecrypt crypto = new EncryptDecrypt();
            // Password-based text encryption must round-trip a non-ASCII character, and decrypting
            // with a wrong password must throw a CryptographicException.
            string cipher = crypto.Encrypt("héllo", "pw");
            Assert.NotEqual("héllo", cipher);
            Assert.Equal("héllo", crypto.Decrypt(cipher, "pw"));
            Assert.ThrowsAny<CryptographicException>(() => crypto.Decrypt(cipher, "other"));

            byte[] data = { 1, 2, 3 };
            // The byte overloads are checked two ways: with an explicit 32-byte key and a 16-byte
            // IV taken from the key's start, and with a password.
            byte[] key = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            byte[] iv = key.Take(16).ToArray();
            Assert.Equal(data, crypto.Decrypt(crypto.Encrypt(data, key, iv), key, iv));
            Assert.Equal(data, crypto.Decrypt(crypto.Encrypt(data, "pw"), "pw"));

            // SecurityUtil must round-trip text and turn empty input, or null on decryption, into
            // an empty string instead of throwing.
            Assert.Equal("x", SecurityUtil.GetDecryptedString(SecurityUtil.GetEncryptedString("x")));
            Assert.Equal("", SecurityUtil.GetEncryptedString(""));
            Assert.Equal("", SecurityUtil.GetDecryptedString(null));
        }

        [Fact]
        public void XmlSerializationRoundTripsThroughStringsRootsAndFiles()
        {
            Item item = new Item { Name = "n" };
            // XML must round-trip with the default root and with a root renamed to Other. The
            // renamed root must appear in the text and is passed again to read it back.
            Assert.Equal("n", XMLSerializerUtil.GetObjectFromXML<Item>(XMLSerializerUtil.GetXMLFromObject(item)).Name);
            XmlRootAttribute root = new XmlRootAttribute("Other");
            string xml = XMLSerializerUtil.GetXMLFromObject(item, root);
            Assert.Contains("<Other", xml);
            Assert.Equal("n", XMLSerializerUtil.GetObjectFromXML<Item>(xml, root).Name);
            // Empty XML reads as null, and a null object writes as empty text.
            Assert.Null(XMLSerializerUtil.GetObjectFromXML<Item>(""));
            Assert.Equal("", XMLSerializerUtil.GetXMLFromObject(null));

            string file = Path.Combine(NewFolder(), "item.xml");
            // A file that does not exist yet reads as null. After SaveFileFromObject it reads
            // back.
            Assert.Null(XMLSerializerUtil.GetObjectFromFile<Item>(file));
            XMLSerializerUtil.SaveFileFromObject(item, file);
            Assert.Equal("n", XMLSerializerUtil.GetObjectFromFile<Item>(file).Name);

            // The second serializer class must round-trip the same way.
            Assert.Equal("n", XMLSerializer.GetObjectFromXML<Item>(XMLSerializer.GetXMLFromObject(item)).Name);
        }

        [Fact]
        public void FolderCopiesTakeSubfoldersAndOverwriteOnlyWhenAsked()
        {
            // The source holds a.txt at the top, b.txt in sub1 and c.txt in sub2, each containing
            // "new".
            string source = NewFolder();
            File.WriteAllText(Path.Combine(source, "a.txt"), "new");
            Directory.CreateDirectory(Path.Combine(source, "sub1"));
            File.WriteAllText(Path.Combine(source, "sub1", "b.txt"), "new");
            Directory.CreateDirectory(Path.Combine(source, "sub2"));
            File.WriteAllText(Path.Combine(source, "sub2", "c.txt"), "new");

            string copy = Path.Combine(NewFolder(), "copy");
            // CopyFolder must create the missing target and copy the nested folders.
            FileUtil.CopyFolder(source, copy);
            Assert.True(File.Exists(Path.Combine(copy, "sub2", "c.txt")));

            // The target already holds sub1/b.txt with "old". Without overwrite, CopyDirectory
            // returns false and keeps that file, yet still copies a.txt and sub2.
            string target = NewFolder();
            Directory.CreateDirectory(Path.Combine(target, "sub1"));
            File.WriteAllText(Path.Combine(target, "sub1", "b.txt"), "old");
            Assert.False(FileUtil.CopyDirectory(source, target));
            Assert.Equal("old", File.ReadAllText(Path.Combine(target, "sub1", "b.txt")));
            Assert.True(File.Exists(Path.Combine(target, "a.txt")));
            Assert.True(File.Exists(Path.Combine(target, "sub2", "c.txt")));

            // With overwrite on, the same copy returns true and replaces b.txt.
            Assert.True(FileUtil.CopyDirectory(source, target, true));
            Assert.Equal("new", File.ReadAllText(Path.Combine(target, "sub1", "b.txt")));

            // A missing source counts as success and creates nothing at the target.
            Assert.True(FileUtil.CopyDirectory(Path.Combine(source, "missing"), Path.Combine(target, "none")));
            Assert.False(Directory.Exists(Path.Combine(target, "none")));
        }

        [Fact]
        public void TracerWritesToTheConfiguredFileAtItsLevel()
        {
            // The entry and first message are logged at the default level. Then the level is
            // raised to Error, so the plain Log is dropped while LogException still writes.
            // Level.All is restored afterwards for other tests.
            Tracer.InitializeTracer();
            string path = Tracer.GetLogPath();
            Assert.Equal("GingerExSetup.log", Path.GetFileName(path));
            Tracer.LogEntrace("a", 2);
            Tracer.Log("visible", 1);
            Tracer.SetLogLevel(Level.Error);
            Assert.Equal(Level.Error, Tracer.GetLogLevel());
            Tracer.Log("hidden");
            Tracer.LogException(new InvalidOperationException("boom"), "critical");
            Tracer.SetLogLevel(Level.All);

            string text;
            // The file is opened with ReadWrite sharing, since the tracer may still hold it open
            // for writing.
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                text = reader.ReadToEnd();
            }
            // LogEntrace writes the calling method's name, then "Entering" and the arguments
            // joined by commas.
            Assert.Contains("TracerWritesToTheConfiguredFileAtItsLevel()Entering, Arguments - a,2", text);
            Assert.Contains("visible,1", text);
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("boom", text);
            Assert.Contains("critical", text);
        }

        [Fact]
        public void MacroAndProfileLookupsGiveTheirTokens()
        {
            // Only the GetComputersWithRDP report asks for a Top_N input; any other name asks for
            // none.
            Assert.Equal(new[] { Constants.Top_N }, InputMacro.GetCustomReportInputs("GetComputersWithRDP"));
            Assert.Empty(InputMacro.GetCustomReportInputs("Other"));
            Assert.Equal(InputMacro.fromTime, InputMacro.MacroDisplayNames[Constants.Yesterday]);
            Assert.Equal(InputMacro.fromTime, InputMacro.MacroDisplayNames[Constants.Last24Hours]);
            // Clearing BuildInMacros must not empty it: the next read still lists the four
            // built-in tokens in this order.
            InputMacro.BuildInMacros.Clear();
            Assert.Equal(new[] { InputMacro.fromTime, InputMacro.toTime, InputMacro.htServers, Constants.Top_N }, InputMacro.BuildInMacros);
            // The AD map gives physicalDeliveryOfficeName for DomainCapacity, and the Office 365
            // map gives the key itself for UserSpecifications. SummaryFilePath is Summary.txt
            // beside the library's assembly.
            Assert.Equal("physicalDeliveryOfficeName", Common.ADProfileProperties["DomainCapacity"]);
            Assert.Equal("UserSpecifications", Common.Office365ProfileProperties["UserSpecifications"]);
            Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(Common).Assembly.Location), "Summary.txt"), Common.SummaryFilePath);
        }
    }
}
