// Stand-in for the Windows Task Scheduler service, which these machines lack. Each saved task is a
// file in one folder of this machine, so a task saved by one process is opened by another.
using System;
using System.IO;

namespace TaskScheduler
{
    public class ScheduledTasks
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ScheduledTasks");

        public ScheduledTasks() : this(null)
        {
        }

        /// <summary>
        /// Only this machine's scheduler can be reached: any other computer throws.
        /// </summary>
        public ScheduledTasks(string computer)
        {
            if (!string.IsNullOrEmpty(computer) && !computer.TrimStart('\\').Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The task scheduler of " + computer + " cannot be reached.");
            }
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// The saved task of that name, or null when there is none.
        /// </summary>
        public Task OpenTask(string name)
        {
            string path = TaskPath(name);
            return File.Exists(path) ? new Task(path, File.ReadAllLines(path)) : null;
        }

        public Task CreateTask(string name)
        {
            return new Task(TaskPath(name), new string[0]);
        }

        public void DeleteTask(string name)
        {
            string path = TaskPath(name);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The task " + name + " does not exist.", path);
            }
            File.Delete(path);
        }

        private string TaskPath(string name)
        {
            return Path.Combine(folder, name + ".job");
        }
    }

    public class TaskList
    {
        private string targetComputer;

        public string TargetComputer
        {
            get => targetComputer;
            set
            {
                // Reaches the computer's scheduler first, as the service does, before keeping the name.
                new ScheduledTasks(value);
                targetComputer = value;
            }
        }
    }
}
