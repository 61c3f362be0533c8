using System;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Play.Games.Ipc
{
    /// <summary>
    /// One end of a message pipe.
    /// </summary>
    public interface IMessageTransport : IDisposable
    {
        bool Connected { get; }

        /// <summary>
        /// Connects the transport; a default timeout means no timeout.
        /// </summary>
        Task OpenAsync(TimeSpan timeout);

        /// <summary>
        /// Reads up to <paramref name="buffer"/>'s length of bytes; 0 means the end of the stream.
        /// </summary>
        ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken);
    }
}
