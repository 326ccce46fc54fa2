/*
 * Manages one Windows scheduled task, named from a fixed prefix plus the DataSync value, which
 * runs the executing assembly's exe with the task name as its parameter on a daily trigger that
 * repeats every N hours. InitializeGETasks creates the task with a 12-hour interval only when it
 * is missing. GetScheduleInterval reads the interval in hours, creating the task first if it is
 * absent, and UpdateScheduleInterval rewrites the trigger only when the requested hours differ.
 * All writes go through UpdateSheduleTask, which clears or creates the task, sets its program path
 * and account, adds one trigger, then saves and closes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using GingerEx.Utilities;
using ElreVan.Utilities;
using TaskScheduler;
namespace GingerEx.Scheduler.Utilities
{
    public class ScheduleTaskUtil
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitializeGETasks(string location = null)
        {
            try
            {
                ScheduledTasks scheduler = new ScheduledTasks();
                string taskName = GetTaskName(GETask.DataSync);
                Task task = scheduler.OpenTask(taskName);
                // A missing task gets the 12-hour default, while an existing one is only closed,
                // so an interval changed earlier survives this call; location matters only on
                // creation.
                if (task == null)
                {
                    UpdateSheduleTask(taskName, 12, location);
                }
                else
                {
                    task.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the caller carries on without a task.
                Tracer.LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetScheduleInterval()
        {
            int interval = 12; // default 12 Hours
            ScheduledTasks scheduler = new ScheduledTasks();
            string taskName = GetTaskName(GETask.DataSync);
            Task task = scheduler.OpenTask(taskName);
            if (task == null)
            {
                UpdateSheduleTask(taskName, 12);
                // The task is reopened after creation; if it is still null, the default of 12 is
                // returned.
                task = scheduler.OpenTask(taskName);
            }
            // Only the first trigger is read, and the cast truncates, so 90 minutes would give 1.
            if (task != null)
            {
                // Converts the trigger's minutes to whole hours. For example, 720 minutes gives 12.
                interval = (int)new TimeSpan(0, (int)task.Triggers[0].IntervalMinutes, 0).TotalHours;
                task.Close();
            }

            return interval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateScheduleInterval(int interval)
        {
            int currInterval = GetScheduleInterval();
            // Skips the rewrite when the interval is unchanged; the read above may already have
            // created the task.
            if (currInterval != interval)
            {
                string taskName = GetTaskName(GETask.DataSync);
                // No location is passed here, so the program path is rebuilt from the executing
                // assembly's directory.
                UpdateSheduleTask(taskName, interval);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateSheduleTask(string taskName, int intervalHrs, string location = null)
        {
            ScheduledTasks scheduler = new ScheduledTasks();
            // Open the named task. If the task does not exist, null will be returned.
            Task task = scheduler.OpenTask(taskName);
            if (task != null)
            {
                // Clearing before the single Add below leaves exactly one trigger, which is the
                // Triggers[0] that GetScheduleInterval reads.
                task.Triggers.Clear();
            }
            else
            {
                // create new task
                task = scheduler.CreateTask(taskName);
            }
            // A null or empty location falls back to the directory of the executing assembly.
            location = string.IsNullOrEmpty(location) ? Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) : location;
            task.ApplicationName = Path.Combine(location, Assembly.GetExecutingAssembly().GetName().Name + ".exe");
            // The task name is passed as the program's command-line parameter.
            task.Parameters = taskName;
            // Hours become minutes for the trigger, so 12 gives 720.
            uint interval = (uint)new TimeSpan(intervalHrs, 0, 0).TotalMinutes;
            task.SetAccountInformation(string.Empty, (string)null);
            // Starts daily at 00:01 and repeats every interval.
            task.Triggers.Add(new DailyTrigger(0
                     , 1
                     , 1
                     , interval
                     ));
            // Save persists the new path, parameter and trigger before Close releases the task.
            task.Save();
            task.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTaskName(GETask task)
        {
            // Enum ToString yields the member name, so DataSync gives
            // "ELREVAN_GingerEx_Task_DataSync".
            return Constants.ELREVAN_GingerEx_Task_ + task.ToString();
        }
    }
}
