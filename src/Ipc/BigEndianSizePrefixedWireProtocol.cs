/*
 * Reads one length-prefixed frame from an IMessageTransport: exactly four bytes that decode as a
 * big-endian signed int, then exactly that many payload bytes. Both reads go through
 * ReadExactlyAsync, which loops because a single transport read may return fewer bytes than asked.
 * The same cancellation token reaches every read. The logger only records the size of each whole
 * frame.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Google.Play.Games.Logging;

namespace Google.Play.Games.Ipc
{
    /// <summary>
    /// Reads frames of a 4-byte big-endian length followed by that many bytes.
    /// </summary>
    public class BigEndianSizePrefixedWireProtocol
    {
        private readonly Logger _log;

        public BigEndianSizePrefixedWireProtocol(Logger log)
        {
            this._log = log;
        }

        /// <summary>
        /// Reads one frame's bytes; the end of the stream before a whole frame throws
        /// EndOfStreamException.
        /// </summary>
        public async Task<byte[]> ReadAsync(IMessageTransport transport, CancellationToken cancellationToken)
        {
            byte[] sizePrefix = new byte[sizeof(int)];
            await ReadExactlyAsync(transport, sizePrefix, cancellationToken).ConfigureAwait(false);
            // For example, the prefix 00 00 00 02 gives a 2-byte frame, and a zero prefix gives an
            // empty frame whose read loop never runs. FF FF FF FF decodes to -1, and creating an
            // array with a negative size throws OverflowException; the retriever tests expect that
            // input to end up as a NamedPipeReadError failure.
            byte[] frame = new byte[BinaryPrimitives.ReadInt32BigEndian(sizePrefix)];
            await ReadExactlyAsync(transport, frame, cancellationToken).ConfigureAwait(false);
            // Only frames that were read in full are logged.
            this._log.Debug($"Read a frame of {frame.Length} bytes.");
            return frame;
        }

        private static async Task ReadExactlyAsync(
            IMessageTransport transport, Memory<byte> buffer, CancellationToken cancellationToken)
        {
            // An empty buffer returns at once, with no transport read.
            while (buffer.Length > 0)
            {
                int read = await transport.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
                // A zero-byte read means the stream has ended, so an end that comes before the
                // prefix, inside it, or inside the payload all throw.
                if (read == 0)
                {
                    throw new EndOfStreamException("The message transport ended within a frame.");
                }

                // Slicing drops the bytes already filled: a 4-byte prefix read as 3 bytes and then
                // 1 makes two passes.
                buffer = buffer.Slice(read);
            }
        }
    }
}
