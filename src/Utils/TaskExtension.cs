using System;
using System.Threading.Tasks;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// Continuations of tasks.
    /// </summary>
    public static class TaskExtension
    {
        /// <summary>
        /// Runs <paramref name="continuation"/> once <paramref name="task"/> ends, whatever its
        /// outcome, and completes with the continuation's task.
        /// </summary>
        public static Task ContinueWithAsync(this Task task, Func<Task> continuation)
        {
            return task.ContinueWith(_ => continuation(), TaskScheduler.Default).Unwrap();
        }
    }
}
