using System;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// A child process and its redirected output.
    /// </summary>
    public interface IProcessWrapper : IDisposable
    {
        /// <summary>
        /// Raised with each line the process writes to its redirected stdout.
        /// </summary>
        event EventHandler<string> OutputDataReceived;

        /// <summary>
        /// Raised with each line the process writes to its redirected stderr.
        /// </summary>
        event EventHandler<string> ErrorDataReceived;

        void Start();

        Task WaitForExitAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Ends the process and waits for it; blocks.
        /// </summary>
        void Exit();
    }
}
