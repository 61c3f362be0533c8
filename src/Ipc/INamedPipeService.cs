using System.Runtime.InteropServices;

namespace Google.Play.Games.Ipc
{
    /// <summary>
    /// Creates named pipes for talking to child processes.
    /// </summary>
    public interface INamedPipeService
    {
        /// <summary>
        /// Creates a connected pipe named <paramref name="pipeName"/> that only the current user can open.
        /// </summary>
        SecurePipePair CreateSecureNamedPipePair(string pipeName);

        /// <summary>
        /// The two ends of a pipe.
        /// </summary>
        /// <param name="ServerHandle">The inheritable end that a child process writes to.</param>
        /// <param name="MessageTransport">This process's end.</param>
        public record SecurePipePair(SafeHandle ServerHandle, IMessageTransport MessageTransport);
    }
}
