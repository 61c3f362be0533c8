using System.Threading;

namespace Google.Play.Games.GpuCheck
{
    /// <summary>
    /// Starts the GPU check helper and hands out its results.
    /// </summary>
    public interface IGpuCheckMessageRetriever
    {
        /// <summary>
        /// Starts one helper run; the returned transport owns the run until it is disposed.
        /// </summary>
        IGpuMessageResultTransport Create(CancellationToken cancellationToken = default);
    }
}
