using System.Collections.Generic;
using System.Threading.Tasks;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// Keeps track of tasks that nobody awaits, so that they can be waited for before cleanup.
    /// </summary>
    public class BackgroundTaskCollection
    {
        private readonly List<Task> _tasks = new();

        public void Add(Task task)
        {
            lock (this._tasks)
            {
                this._tasks.Add(task);
            }
        }

        /// <summary>
        /// Waits for every task added so far; their failures and cancellations are swallowed.
        /// </summary>
        public async Task ProcessAllTasksAsync()
        {
            Task[] tasks;
            lock (this._tasks)
            {
                tasks = this._tasks.ToArray();
                this._tasks.Clear();
            }

            try
            {
                await Task.WhenAll(tasks).ConfigureAwait(false);
            }
            catch
            {
                // The tasks' outcomes don't matter to the cleanup that waits for them.
            }
        }
    }
}
