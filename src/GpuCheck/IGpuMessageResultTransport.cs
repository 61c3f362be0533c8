using System;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Play.Games.GpuCheck
{
    /// <summary>
    /// Reads the results of one GPU check helper run; disposing it stops the run.
    /// </summary>
    public interface IGpuMessageResultTransport : IAsyncDisposable
    {
        /// <summary>
        /// Returns the next message or failure, or null once the helper is done.
        /// </summary>
        Task<GpuCheckMessageResult> ReadNextMessageAsync(CancellationToken cancellationToken = default);
    }
}
