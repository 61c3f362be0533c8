using System;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Hpe.Utils.Timing
{
    /// <summary>
    /// Default implementation of <see cref="IDelayerLite"/>.
    /// </summary>
    public class DelayerLite : IDelayerLite
    {
        public Task Delay(TimeSpan delay, CancellationToken cancellationToken) => Task.Delay(delay, cancellationToken);
    }
}
