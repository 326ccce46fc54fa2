/*
 * Thin holder for one TaskList created in each constructor. TargetComputer reads and writes
 * straight through to that list, and Tasks returns the same instance, so setting the computer
 * affects the list that callers already hold.
 */
using System.Runtime.CompilerServices;

namespace TaskScheduler
{
    public class Scheduler
    {
        private readonly TaskList tasks;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Scheduler()
        {
            tasks = new TaskList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Scheduler(string computer)
        {
            tasks = new TaskList();
            TargetComputer = computer;
        }

        public string TargetComputer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => tasks.TargetComputer;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => tasks.TargetComputer = value;
        }

        public TaskList Tasks => tasks;
    }
}
