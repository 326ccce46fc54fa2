// Stand-in for a task of the Windows Task Scheduler service (see ScheduledTasks.cs): Save writes
// the task's file, one "name=value" line per setting and one "Trigger=" line per trigger.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TaskScheduler
{
    public class Task
    {
        private readonly string path;
        private string accountName;

        internal Task(string path, string[] lines)
        {
            this.path = path;
            Triggers = new List<DailyTrigger>();
            foreach (string line in lines)
            {
                string name = line.Substring(0, line.IndexOf('='));
                string value = line.Substring(name.Length + 1);
                switch (name)
                {
                    case "ApplicationName": ApplicationName = value; break;
                    case "Parameters": Parameters = value; break;
                    case "Account": accountName = value; break;
                    case "Trigger": Triggers.Add(new DailyTrigger(value)); break;
                }
            }
        }

        public string ApplicationName { get; set; }

        public string Parameters { get; set; }

        public List<DailyTrigger> Triggers { get; }

        /// <summary>
        /// The password is ignored here and only the account name is saved; the real library hands
        /// both to the service.
        /// </summary>
        public void SetAccountInformation(string accountName, string password)
        {
            this.accountName = accountName;
        }

        public void Save()
        {
            List<string> lines = new List<string> { "ApplicationName=" + ApplicationName, "Parameters=" + Parameters, "Account=" + accountName };
            lines.AddRange(Triggers.Select(t => "Trigger=" + t));
            File.WriteAllLines(path, lines);
        }

        public void Close()
        {
        }
    }

    public class DailyTrigger
    {
        private readonly short hour;
        private readonly short minutes;
        private readonly short daysInterval;

        public DailyTrigger(short hour, short minutes, short daysInterval, uint intervalMinutes)
        {
            // The service takes a start time of day only.
            if (hour < 0 || hour > 23 || minutes < 0 || minutes > 59)
            {
                throw new ArgumentOutOfRangeException(nameof(hour), hour + ":" + minutes + " is not a time of day.");
            }
            this.hour = hour;
            this.minutes = minutes;
            this.daysInterval = daysInterval;
            IntervalMinutes = intervalMinutes;
        }

        internal DailyTrigger(string text)
        {
            string[] parts = text.Split(',');
            hour = short.Parse(parts[0]);
            minutes = short.Parse(parts[1]);
            daysInterval = short.Parse(parts[2]);
            IntervalMinutes = uint.Parse(parts[3]);
        }

        public uint IntervalMinutes { get; }

        public override string ToString()
        {
            return hour + "," + minutes + "," + daysInterval + "," + IntervalMinutes;
        }
    }
}
