using System;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Hpe.Utils.Timing
{
    /// <summary>
    /// Waits for a time.
    /// </summary>
    public interface IDelayerLite
    {
        Task Delay(TimeSpan delay, CancellationToken cancellationToken);
    }
}
