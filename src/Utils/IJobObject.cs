using System.Diagnostics;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// The job that started processes join so that they end with the program. The program that
    /// uses this library hands one in; null means no job.
    /// </summary>
    public interface IJobObject
    {
        /// <summary>
        /// Adds a started process to the job.
        /// </summary>
        void AddProcess(Process process);
    }
}
