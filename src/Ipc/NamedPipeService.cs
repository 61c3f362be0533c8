using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Google.Play.Games.Ipc
{
    /// <summary>
    /// Default implementation of <see cref="INamedPipeService"/>.
    /// </summary>
    public class NamedPipeService : INamedPipeService
    {
        /// <summary>
        /// This process keeps the reading end; the writing end is an inheritable client handle, since
        /// a server end can't be inherited on every platform.
        /// </summary>
        public INamedPipeService.SecurePipePair CreateSecureNamedPipePair(string pipeName)
        {
            var server = new NamedPipeServerStream(
                pipeName,
                PipeDirection.In,
                1,
                PipeTransmissionMode.Byte,
                PipeOptions.Asynchronous | PipeOptions.CurrentUserOnly);
            try
            {
                Task connectTask = server.WaitForConnectionAsync();
                var client = new NamedPipeClientStream(
                    ".",
                    pipeName,
                    PipeDirection.Out,
                    PipeOptions.CurrentUserOnly,
                    TokenImpersonationLevel.None,
                    HandleInheritability.Inheritable);
                client.Connect();
                connectTask.GetAwaiter().GetResult();
                return new INamedPipeService.SecurePipePair(client.SafePipeHandle, new SecureNamedPipeWrapper(server));
            }
            catch
            {
                server.Dispose();
                throw;
            }
        }
    }
}
