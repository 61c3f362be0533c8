/*
 * Starts the gpu_check helper that sits next to this executable and prints every result it sends
 * back. The command line must give the helper a messages file. A GpuCheckContextFactory configures
 * the launch and the named pipe, and a GpuCheckMessageRetriever then creates the transport that
 * starts the process. The program reads results until the transport returns null, then returns 0.
 * The helper's stdout and stderr are logged under a logs folder beside the executable.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Google.Hpe.Utils;
using Google.Hpe.Utils.Timing;
using Google.Play.Games.GpuCheck;
using Google.Play.Games.Ipc;

namespace Google.Play.Games.GpuCheckExample
{
    /// <summary>
    /// Runs the GPU check helper with the messages file given as the first argument and prints each
    /// result it reads.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // Anything other than exactly one argument prints the usage line and returns 2,
            // without starting the helper.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: GpuCheckExample MESSAGES_FILE");
                return 2;
            }

            // CreateDirectory also succeeds when the folder already exists, so repeated runs share
            // one logs folder, and FullName gives the absolute path used for both log names.
            string logDirectory = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "logs")).FullName;
            // GetFullPath resolves the messages file against the current directory, so the helper
            // gets an absolute path whatever its own working directory is.
            var contextFactory = new GpuCheckContextFactory(
                new NamedPipeService(),
                new GpuCheckContextFactory.CreateOption
                {
                    FileName = Path.Combine(AppContext.BaseDirectory, "gpu_check"),
                    ExtraArgumentList = new[] { "--messages", Path.GetFullPath(args[0]) },
                    StdoutLogFileName = Path.Combine(logDirectory, "gpu_check_stdout.log"),
                    StderrLogFileName = Path.Combine(logDirectory, "gpu_check_stderr.log"),
                });
            // Unlike the tests, no exit delay is passed here, so the constructor's default is
            // used.
            var retriever = new GpuCheckMessageRetriever(
                null, contextFactory, new SimpleProcessWrapperFactory(), new DelayerLite());

            // await using disposes the transport when Main returns, which the tests show also ends
            // a helper that is still running.
            await using IGpuMessageResultTransport transport = retriever.Create();
            GpuCheckMessageResult result;
            // Null marks the end of the helper's results; a bad frame comes back as a result with
            // Failure set, so it is printed like any other result.
            while ((result = await transport.ReadNextMessageAsync()) != null)
            {
                Console.WriteLine(result);
            }

            return 0;
        }
    }
}
