/*
 * Runs the install or uninstall work behind the setup wizard's last page and shows its progress.
 * StartInstall or StartUnInstall starts a worker thread, and that thread reports each stage by
 * posting strings to the UI thread through BeginInvoke and SetProgressMessage, where two sentinel
 * strings switch the progress bar and cursor and any other string becomes label text. Install sets
 * the PowerShell execution policy, stops running copies, copies files, creates shortcuts and the
 * Add/Remove Programs entry, and sets up scheduled tasks. Uninstall undoes those steps, logging
 * and skipping most individual failures. Both threads read paths and mode from SetupProcessInfo.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IWshRuntimeLibrary;
using ElreVan.Utilities;
using File = System.IO.File;
using System.IO;
using System.Reflection;
using GingerEx.Scheduler.Utilities;
using GingerEx.Utilities;
using Microsoft.Win32;

namespace GingerExSetup
{
    public partial class FinishPage : UserControl
    {
        /// <summary>
        /// Signature used to marshal a status string from the worker thread onto the UI thread.
        /// </summary>
        private delegate void SetMessageDelegate(string message);
        /// <summary>
        /// Built once in the constructor and passed to every BeginInvoke call from the worker
        /// methods.
        /// </summary>
        private SetMessageDelegate setMessage;
        /// <summary>
        /// Holds the most recently started worker; each StartInstall or StartUnInstall call
        /// replaces it with a new thread.
        /// </summary>
        private System.Threading.Thread setupThread;

        public FinishPage()
        {
            InitializeComponent();
            // Must be set before either Start method runs, because the worker threads pass this
            // delegate to BeginInvoke.
            setMessage = new SetMessageDelegate(SetProgressMessage);
        }

        /// <summary>
        /// Always runs on the UI thread via BeginInvoke. The message must not be null, since Equals
        /// is called on it. Passing SetupInProgressMessage shows a marquee bar and wait cursor
        /// without changing the label; SetupCompletedMessage hides the bar and writes a fixed hint;
        /// anything else, such as an exception text, only replaces the label.
        /// </summary>
        void SetProgressMessage(string message)
        {
            Tracer.LogEntrace();
            if (message.Equals(SetupConstants.SetupInProgressMessage))
            {
                progressBar1.Visible = true;
                progressBar1.Value = 10;
                progressBar1.Style = ProgressBarStyle.Marquee;
                Cursor.Current = Cursors.WaitCursor;
            }
            else if (message.Equals(SetupConstants.SetupCompletedMessage))
            {
                progressBar1.Visible = false;
                Cursor.Current = Cursors.Default;
                // Uninstall posts its own success text right after the completion sentinel; posted
                // calls run in order, so that later text is what stays on the label.
                lblMessage.Text = @"For advanced features, Please go to Tools --> Ginger Settings --> Advanced";
            }
            else
            {
                lblMessage.Text = message;
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Touches the progress bar directly, so it must be called on the UI thread; it returns as
        /// soon as the worker starts. The new thread is a foreground thread by default, so the
        /// process stays alive until the install finishes.
        /// </summary>
        public void StartInstall()
        {
            progressBar1.Value = 10;
            progressBar1.Style = ProgressBarStyle.Marquee;
            setupThread = new System.Threading.Thread(InstallSetup);
            setupThread.Start();
        }

        /// <summary>
        /// Same pattern as StartInstall, but the worker runs UnInstallSetup.
        /// </summary>
        public void StartUnInstall()
        {
            progressBar1.Value = 10;
            progressBar1.Style = ProgressBarStyle.Marquee;
            setupThread = new System.Threading.Thread(UnInstallSetup);
            setupThread.Start();
        }

        private void InstallSetup()
        {
            try
            {
                // BeginInvoke queues the UI update without waiting, so the worker continues
                // straight into the setup steps.
                this.BeginInvoke(setMessage, SetupConstants.SetupInProgressMessage);
                // Failures here are logged inside EnableExecutionPolicy and do not stop the
                // install. Running copies are stopped before copying so that their files can be
                // overwritten.
                EnableExecutionPolicy();
                //stop exe if already running
                RemoveRunningExe(SetupProcessInfo.InstallationPath);
                //copy latest files
                CopyFiles();
                //create short cuts
                CreateShortCut();

                // Settings saving and the helper launch happen only in Install mode; other modes
                // still copy files, recreate shortcuts and set up tasks.
                if (SetupProcessInfo.Mode == SetupMode.Install)
                {
                    InstallSettings settings = new InstallSettings();
                    // Stored in UTC, so the recorded time does not depend on the machine's time
                    // zone.
                    settings.InstalledTime = DateTime.Now.ToUniversalTime();
                    InstallSettings.Save(SetupProcessInfo.InstallationPath, settings);

                    System.Diagnostics.Process.Start("GingerExInstaller.exe", "s" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                }
                // Runs for every mode, after the files are in place under the installation path.
                ScheduleTaskUtil.InitializeGETasks(SetupProcessInfo.InstallationPath);
                this.BeginInvoke(setMessage, SetupConstants.SetupCompletedMessage);
                
            }
            catch (Exception ex)
            {
                // Any failure above skips every remaining step; the label then shows the message
                // and stack trace. BeginInvoke itself throws if the control's handle is gone,
                // which the inner catch absorbs.
                Tracer.LogException(ex);
                try
                {
                    this.BeginInvoke(setMessage, ex.Message + " Stacktrace:" + ex.StackTrace);
                }
                catch (Exception)
                {
                    //expected fail
                }
            }
        }

        private void UnInstallSetup()
        {
            try
            {
                // The sentinel message starts the marquee; the second message sets the label text.
                this.BeginInvoke(setMessage, SetupConstants.SetupInProgressMessage);
                this.BeginInvoke(setMessage, "Uninstalling Ginger Excel...");


                string installationPath = SetupProcessInfo.InstallationPath;
                //close running exe
                RemoveRunningExe(installationPath);

                //delete path
                try
                {
                    // Each cleanup step has its own try so that one failure, such as a file still
                    // locked, only gets logged and the remaining steps still run.
                    if (Directory.Exists(installationPath))
                    {
                        Directory.Delete(installationPath, true);
                    }
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                }

                try
                {
                    // Same Start Menu folder that CreateShortCut fills; deleting it removes both
                    // shortcuts at once.
                    string shortcutFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), SetupConstants.elrevanPath);
                    if (Directory.Exists(shortcutFolderPath))
                    {
                        Directory.Delete(shortcutFolderPath, true);
                    }
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                }

                //remove desktop shortcut
                try
                {
                    // Uses the same shortcut file name that CreateShortCut writes to the desktop.
                    string desktopPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), SetupConstants.GingerExShortcut);
                    if (File.Exists(desktopPath))
                    {
                        File.Delete(desktopPath);
                    }
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                }

                //unregister registry
                InstallerRegistry.UnregisterComponent(SetupConstants.GingerExForOffice365);

                // Reached only if UnregisterComponent above did not throw; it has no local catch,
                // so a registry failure jumps to the outer catch and skips task removal and the
                // helper launch.
                RemoveScheduleDetails(installationPath);

                // Started as a separate process while this one goes on to post completion without
                // waiting for it.
                System.Diagnostics.Process.Start("GingerExInstaller.exe", "u" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                this.BeginInvoke(setMessage, SetupConstants.SetupCompletedMessage);
                this.BeginInvoke(setMessage, "UnInstallation Ginger Excel Completed Successfully.");
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                try
                {
                    this.BeginInvoke(setMessage, ex.Message + " Stacktrace:" + ex.StackTrace);
                }
                catch (Exception)
                {
                    //expected fail
                }
            }
        }

        /// <summary>
        /// Creates the target folder first so the recursive copy always has a destination.
        /// </summary>
        private void CopyFiles()
        {
            string targetLocation = SetupProcessInfo.InstallationPath;
            if (!Directory.Exists(targetLocation))
            {
                Directory.CreateDirectory(targetLocation);
            }
            FileUtil.CopyDirectory(SetupProcessInfo.SourcePath, targetLocation, true);
        }

        /// <summary>
        /// Everything, including the Add/Remove Programs registration, is skipped when the Start
        /// Menu Programs folder does not exist.
        /// </summary>
        private void CreateShortCut()
        {
            Tracer.LogEntrace();

            string startMenuPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            string installationPath = SetupProcessInfo.InstallationPath;
            if (Directory.Exists(startMenuPath))
            {
                string shortcutFolderPath = Path.Combine(startMenuPath, SetupConstants.elrevanPath);
                if (!Directory.Exists(shortcutFolderPath))
                {
                    Directory.CreateDirectory(shortcutFolderPath);
                }

                //GingerExcel Shortcut Icon
                WshShellClass shell = new WshShellClass();
                // CreateShortcut only prepares the shortcut object for that path; nothing is
                // written until Save is called.
                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(Path.Combine(shortcutFolderPath, SetupConstants.GingerExShortcut));
                shortcut.TargetPath = Path.Combine(installationPath, SetupConstants.GingerExExe);
                shortcut.IconLocation= Path.Combine(installationPath, SetupConstants.GingerExIcon);
                shortcut.Save();

                //UninstallShortcut Icon
                IWshShortcut unInstallShortcut = (IWshShortcut)shell.CreateShortcut(Path.Combine(shortcutFolderPath, SetupConstants.UnInstallShortcut));
                unInstallShortcut.TargetPath = Path.Combine(installationPath, SetupConstants.GingerExSetupExe);
                // The uninstall shortcut reruns the setup executable from the install folder with
                // the uninstall argument.
                unInstallShortcut.Arguments = SetupConstants.UnInstallArg;
                unInstallShortcut.IconLocation = Path.Combine(installationPath, SetupConstants.UnInstallIcon);
                unInstallShortcut.Save();
                
                //Add/Remove program installer entry
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(Assembly.GetExecutingAssembly().Location);
                // Version comes from the running setup assembly. The uninstall string is the
                // combined path with " -u" appended, e.g. an install path of C:\App gives
                // "C:\App\<setup exe> -u".
                InstallerRegistry.RegisterComponent(SetupConstants.GingerExForOffice365, installationPath, Path.Combine(installationPath, SetupConstants.GingerExIcon), Path.Combine(installationPath, SetupConstants.GingerExSetupExe + " -u"), assemblyName.Version.ToString());

                //desktop shortcut
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                if (Directory.Exists(desktopPath))
                {
                    // Reuses the same shell object; the desktop shortcut has the same target and
                    // icon as the Start Menu one.
                    IWshShortcut deskshortcut = (IWshShortcut)shell.CreateShortcut(Path.Combine(desktopPath, SetupConstants.GingerExShortcut));
                    deskshortcut.TargetPath = Path.Combine(installationPath, SetupConstants.GingerExExe);
                    deskshortcut.IconLocation = Path.Combine(installationPath, SetupConstants.GingerExIcon);
                    deskshortcut.Save();
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Applies only to the current user scope; any failure is logged and setup carries on.
        /// </summary>
        private void EnableExecutionPolicy()
        {
            try
            {
                System.Management.Automation.PowerShell PowerShellInstance = System.Management.Automation.PowerShell.Create();
                PowerShellInstance.AddScript("Set-ExecutionPolicy Unrestricted -Scope CurrentUser");
                // Script and command run as one pipeline on Invoke, so the output is the policy as
                // it stands after the change.
                PowerShellInstance.AddCommand("Get-ExecutionPolicy");
                System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> output = PowerShellInstance.Invoke();
                StringBuilder strBuilder = new StringBuilder();
                foreach (System.Management.Automation.PSObject outputItem in output)
                {
                    strBuilder.AppendLine(outputItem.ToString());
                }
                // Each returned object is written on its own line into a single log entry.
                Tracer.Log(strBuilder.ToString());
                PowerShellInstance.Stop();
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
        }

        /// <summary>
        /// Checks each name in the list and stops matching processes one by one.
        /// </summary>
        static void RemoveRunningExe(string path)
        {
            try
            {
                string[] exeNames = { SetupConstants.GingerExProcess, SetupConstants.GingerExConfigProcess};
                Process[] processCollection;
                foreach (string exeName in exeNames)
                {
                    // GetProcessesByName takes the process name without the .exe extension and
                    // returns an empty array when none are running.
                    processCollection = Process.GetProcessesByName(exeName);
                    foreach (Process process in processCollection)
                    {
                        // Only processes whose executable lies under the given path are killed,
                        // which leaves copies installed elsewhere running. MainModule can throw
                        // for processes this one cannot access; that is logged and the remaining
                        // processes are still checked.
                        try
                        {
                            if (process.MainModule.FileName.StartsWith(path))
                            {
                                process.Kill();
                                // Pauses one second after each kill before checking the next
                                // process.
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                        catch (Exception ex)
                        {
                            Tracer.LogException(ex);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures are logged only, so the caller continues whether or not the processes
                // were stopped.
                Tracer.LogException(ex);
            }
            
        }


        //remove Schedule task
        static void RemoveScheduleDetails(string installLocation)
        {
            try
            {
                //delete the schedule task
                try
                {
                    // Only the DataSync task is removed; the name is built from the shared task
                    // prefix plus the enum name.
                    TaskScheduler.ScheduledTasks schedule = new TaskScheduler.ScheduledTasks();
                    // The task name is the one ScheduleTaskUtil creates; deleting a task that does
                    // not exist throws, and that is expected here.
                    schedule.DeleteTask(Constants.ELREVAN_GingerEx_Task_ + GETask.DataSync.ToString());
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                    //Expected fail for non exist task
                }

            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }

        }
    }
}
