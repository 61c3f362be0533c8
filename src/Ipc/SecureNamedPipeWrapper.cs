using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Play.Games.Ipc
{
    /// <summary>
    /// A message transport over a named pipe that is connected when it is wrapped.
    /// </summary>
    public class SecureNamedPipeWrapper : IMessageTransport
    {
        private readonly PipeStream _pipe;

        public SecureNamedPipeWrapper(PipeStream pipe)
        {
            this._pipe = pipe;
        }

        public bool Connected => this._pipe.IsConnected;

        /// <summary>
        /// Completes at once: the pipe is already connected.
        /// </summary>
        public Task OpenAsync(TimeSpan timeout) => Task.CompletedTask;

        public ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken) =>
            this._pipe.ReadAsync(buffer, cancellationToken);

        public void Dispose() => this._pipe.Dispose();
    }
}
