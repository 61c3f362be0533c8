using System.Threading;
using System.Threading.Tasks;
using Google.Play.Games.Logging;
using Google.Protobuf;

namespace Google.Play.Games.Ipc
{
    /// <summary>
    /// Reads protobuf messages, one per frame of the wire protocol.
    /// </summary>
    public class ProtoWireProtocol<T>
        where T : class, IMessage<T>
    {
        private readonly Logger _log;
        private readonly BigEndianSizePrefixedWireProtocol _wireProtocol;
        private readonly MessageParser<T> _parser;

        public ProtoWireProtocol(Logger log, BigEndianSizePrefixedWireProtocol wireProtocol, MessageParser<T> parser)
        {
            this._log = log;
            this._wireProtocol = wireProtocol;
            this._parser = parser;
        }

        /// <summary>
        /// Reads the next message; gives null when its frame doesn't parse. Read failures propagate.
        /// </summary>
        public async Task<T> ReadAsync(IMessageTransport transport, CancellationToken cancellationToken)
        {
            byte[] frame = await this._wireProtocol.ReadAsync(transport, cancellationToken).ConfigureAwait(false);
            try
            {
                return this._parser.ParseFrom(frame);
            }
            catch (InvalidProtocolBufferException ex)
            {
                this._log.Warn($"Failed to parse a {typeof(T).Name} frame of {frame.Length} bytes: {ex.Message}");
                return null;
            }
        }
    }
}
