using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Google.Hpe.Utils;
using Google.Hpe.Utils.Timing;
using Google.Play.Games.Ipc;
using Google.Play.Games.Logging;
using Google.Play.Games.Shared.V1;

namespace Google.Play.Games.GpuCheck
{
    /// <summary>
    /// Default implementation of <see cref="IGpuCheckMessageRetriever"/>.
    /// </summary>
    public class GpuCheckMessageRetriever : IGpuCheckMessageRetriever
    {
        private static readonly Logger _log = Logger.ForEnclosingType();
        private readonly IDelayerLite _delayer;
        private readonly IGpuCheckContextFactory _gpuCheckContextFactory;
        private readonly IJobObject _jobObjectRef;
        private readonly TimeSpan _processExitDelay;
        private readonly ISimpleProcessWrapperFactory _processFactory;

        public GpuCheckMessageRetriever(
            IJobObject jobObjectRef,
            IGpuCheckContextFactory gpuCheckContextFactory,
            ISimpleProcessWrapperFactory simpleProcessWrapperFactory,
            IDelayerLite delayer)
            : this(
                jobObjectRef,
                gpuCheckContextFactory,
                simpleProcessWrapperFactory,
                delayer,
                TimeSpan.FromMilliseconds(500.0))
        {
        }

        public GpuCheckMessageRetriever(
            IJobObject                  jobObjectRef,
            IGpuCheckContextFactory     gpuCheckContextFactory,
            ISimpleProcessWrapperFactory simpleProcessWrapperFactory,
            IDelayerLite                delayer,
            TimeSpan processExitDelay)
        {
            this._jobObjectRef = jobObjectRef;
            this._gpuCheckContextFactory = Require.NotNull(gpuCheckContextFactory);
            this._processFactory = Require.NotNull(simpleProcessWrapperFactory);
            this._delayer = Require.NotNull(delayer);
            this._processExitDelay = processExitDelay;
        }

        /// <summary>
        /// Creates the context, wires logging, begins opening the pipe, starts the helper, and
        /// returns a transport that owns all of it.
        /// </summary>
        public IGpuMessageResultTransport Create(CancellationToken cancellationToken = default)
        {
            IGpuCheckContext context = null;
            IProcessWrapper process = null;
            Task outPipeOpenTask;
            ProtoWireProtocol<GpuCheckMessage> protocol;
            try
            {
                context = this._gpuCheckContextFactory.CreateGpuCheckContext();
                // Fails early if the factory produced a context without a pipe, before any process
                // is created.
                _ = Require.NotNull(context.OutPipe);

                process = this._processFactory.CreateProcess(
                    this._jobObjectRef,
                    context.ProcessStartInfo);

                Guid processGuid = context.ProcessGuid;
                // A path like "gpu.log" becomes "gpu-<guid>.log", so concurrent or repeated runs
                // never share a file.
                string stdoutLog = GetLogPath(context.StdoutLogFilePath, processGuid);
                if (stdoutLog != null)
                {
                    process.OutputDataReceived +=
                        (sender, data) => GpuCheckMessageRetriever.WriteToLog(stdoutLog, data);
                }

                string stderrLog = GetLogPath(context.StderrLogFilePath, processGuid);
                if (stderrLog != null)
                {
                    process.ErrorDataReceived +=
                        (sender, data) => GpuCheckMessageRetriever.WriteToLog(stderrLog, data);
                }

                // Start opening the pipe prior to starting the process to avoid race conditions.
                outPipeOpenTask = GpuCheckMessageRetriever.OpenMessageTransportAsync(context.OutPipe);

                // Started only after the pipe open has begun and the log handlers are attached, so
                // no early output line is missed.
                process.Start();

                protocol =
                    new(_log, new BigEndianSizePrefixedWireProtocol(_log), GpuCheckMessage.Parser);
            }
            catch
            {
                context?.Dispose();
                process?.Dispose();
                throw;
            }

            GpuCheckResources gpuCheckResources = new(context, process);

            // Captured and kept separate from the process to ensure the log file path remains
            // available even in cases where the resources are disposed before the background
            // tasks complete.
            string baseStdoutPath = context.StdoutLogFilePath;
            string baseStderrPath = context.StderrLogFilePath;

            // Don't await process exiting, as that would create a new task on every call.
            // Instead, let it run. It's kept alive by the async disposable context.
            var processExitedWithDelay = process.WaitForExitAsync(gpuCheckResources.DisposeCancellationToken)
                .ContinueWithAsync(
                    async () =>
                    {
                        // The delay starts before rotation so that rotation time counts towards
                        // the grace period instead of adding to it.
                        Task delayTask = _delayer.Delay(this._processExitDelay, gpuCheckResources.DisposeCancellationToken);
                        try
                        {
                            // Cleanup
                            if (!string.IsNullOrEmpty(baseStdoutPath))
                            {
                                // Rotation runs on the configured base path, not the per-run GUID
                                // file, using "-" as the separator passed to the helper.
                                LogUtil.BackUpLogFileIfLarge(baseStdoutPath, new[] { "-" });
                            }
                            if (!string.IsNullOrEmpty(baseStderrPath))
                            {
                                LogUtil.BackUpLogFileIfLarge(baseStderrPath, new[] { "-" });
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Warn($"Failed to clean up old GPU check log files: {ex:full}.");
                        }
                        await delayTask;
                    });

            // The transport takes ownership of the resources; disposing it stops the process and
            // releases the pipe.
            return new GpuMessageResultTransport(gpuCheckResources, this._processExitDelay, processExitedWithDelay, outPipeOpenTask, protocol, cancellationToken);
        }

        /// <summary>
        /// Collects everything one helper run owns so that a single DisposeAsync tears it down in a
        /// fixed order.
        /// </summary>
        private sealed class GpuCheckResources : IAsyncDisposable
        {
            private readonly IProcessWrapper _process;
            private readonly CancellationTokenSource _disposeCancellationTokenSource = new();
            private AtomicBoolean _disposed = new AtomicBoolean { Value = false };

            public GpuCheckResources(IGpuCheckContext context, IProcessWrapper process)
            {
                this._process = Require.NotNull(process);
                this.Context = Require.NotNull(context);
            }

            public BackgroundTaskCollection PendingTasks { get; } = new BackgroundTaskCollection();

            public IGpuCheckContext Context { get; }

            /// <summary>
            /// Gets a token indicating that this result transport is being disposed. This token
            /// is used to help enable cleanup of associated resources while the GPU check process
            /// might still be running (e.g., to allow cancelling a read task and capturing
            /// diagnostic information in the case of an error).
            /// </summary>
            public CancellationToken DisposeCancellationToken => this._disposeCancellationTokenSource.Token;

            public async ValueTask DisposeAsync()
            {
                // Only the first caller proceeds, so concurrent or repeated disposal runs the
                // teardown once.
                if (!_disposed.CompareAndSet(false, true))
                {
                    // Dispose already complete, nothing more to do.
                    return;
                }

                // Immediately cancel any ongoing operations that can be cancelled (such as
                // reads on a stream or named pipe) so that the disposal can be completed quickly.
                this._disposeCancellationTokenSource.Cancel();

                // Pending reads are drained after cancellation and before the pipe is closed
                // beneath them.
                await this.PendingTasks.ProcessAllTasksAsync();

                // Possible the process already exited, before we finished reading from named pipe
                // (and thus blocked the process)
                // check for that, and proceed to dispose outpipe to close the named pipe handle
                Task processWaitForExitTask = _process.WaitForExitAsync();
                // Exit is a blocking call, so it runs on the thread pool instead of the disposing
                // thread.
                if (processWaitForExitTask.Status != TaskStatus.RanToCompletion)
                {
                    // Try to terminate the GPU check process since we don't need it anymore
                    // with CPU blocking operations
                    await Task.Run(() => _process.Exit()).ConfigureAwait(false);
                }
                try
                {
                    await processWaitForExitTask;
                }
                catch (Exception ex)
                {
                    _log.Warn($"Failed to wait for GPU check process to exit: {ex:full}.");
                }

                // Dispose the unmanaged AND managed stdout and/or stderr stream objects.
                // For a detailed explanation why see:
                // https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.process.waitforexit#system-diagnostics-process-waitforexit(system-int32-system-boolean).
                this._process.Dispose();

                // The context, and with it the pipe, is released only after the process is gone.
                this.Context.Dispose();

                this._disposeCancellationTokenSource.Dispose();

                _log.Debug($"Completed disposing the GPU check process resources.");
            }
        }

        /// <summary>
        /// Reads helper messages one at a time and turns pipe, parse and exit conditions into
        /// results.
        /// </summary>
        private sealed class GpuMessageResultTransport : IGpuMessageResultTransport
        {
            private readonly CancellationToken _cancellationToken;
            private readonly Task _outPipeOpenTask;
            private readonly TimeSpan _processExitDelay;
            private readonly Task _processExitedWithDelay;
            private readonly ProtoWireProtocol<GpuCheckMessage> _protocol;
            private readonly GpuCheckResources _resources;

            public GpuMessageResultTransport(GpuCheckResources gpuCheckResources, TimeSpan processExitDelay, Task processExitedWithDelay, Task outPipeOpenTask, ProtoWireProtocol<GpuCheckMessage> protocol, CancellationToken cancellationToken)
            {
                this._cancellationToken = cancellationToken;
                this._resources = Require.NotNull(gpuCheckResources);
                this._protocol = Require.NotNull(protocol);
                this._processExitDelay = processExitDelay;
                this._processExitedWithDelay = Require.NotNull(processExitedWithDelay);
                this._outPipeOpenTask = Require.NotNull(outPipeOpenTask);
            }

            public ValueTask DisposeAsync() => _resources.DisposeAsync();

            public async Task<GpuCheckMessageResult> ReadNextMessageAsync(
                CancellationToken cancellationToken = default)
            {
                // Either the per-call token or the token given at creation cancels the read.
                using var readCancellationSource =
                    CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, this._cancellationToken);

                // Every read waits for the pipe to open and fails the same way if opening failed.
                await this._outPipeOpenTask;

                IMessageTransport outPipe = this._resources.Context.OutPipe;
                Task<GpuCheckMessage> readTask =
                    this._protocol.ReadAsync(outPipe, readCancellationSource.Token);
                try
                {
                    // Registered so that disposal waits for this read even if the caller stops
                    // awaiting it.
                    this._resources.PendingTasks.Add(readTask);

                    // Wait for either read to complete or process to exit
                    Task firstCompleted =
                        await Task.WhenAny(readTask, this._processExitedWithDelay);

                    // If the cancel token was triggered, it doesn't mean "GPU check process exited"
                    // Return cancellation to the user.
                    readCancellationSource.Token.ThrowIfCancellationRequested();

                    // if the process exited prior to the read complete, then assume continuing to read is useless (process exited)
                    // return null to indicate the end of stream.
                    if (firstCompleted == this._processExitedWithDelay)
                    {
                        _log.Warn(
                            $"The named pipe isn't closed or open after the GPU check process has exited for",
                            $"{this._processExitDelay.TotalMilliseconds}ms.");
                        return null;
                    }
                }
                finally
                {
                    // To make sure we don't lose track to the background task
                    // cancel the cancellation token.
                    readCancellationSource.Cancel();
                }

                GpuCheckMessage protoMessage;
                try
                {
                    protoMessage = await readTask;
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    // If the read failed because the named pipe is disconnected, treat it the same
                    // as the process ending normally.
                    if (!outPipe.Connected)
                    {
                        _log.Info($"The GPU check out pipe is closed. Stop reading message from the pipe");
                        return null;
                    }

                    // convert non-cancellation exception to GpuCheckMessageResult failure
                    return new GpuCheckMessageResult
                    {
                        Failure = new GpuCheckMessageResult.Types.Failure
                        {
                            Reason = GpuCheckMessageResult.Types.Failure.Types.Reason
                                .NamedPipeReadError,
                        },
                    };
                }

                // We received a message, but it failed to parse
                if (protoMessage == null)
                {
                    _log.Info($"Failed to parse the incoming message from the GPU check process.");
                    return new GpuCheckMessageResult
                    {
                        Failure = new GpuCheckMessageResult.Types.Failure
                        {
                            Reason = GpuCheckMessageResult.Types.Failure.Types.Reason.MessageParseError,
                        },
                    };
                }

                return new GpuCheckMessageResult { Value = protoMessage };
            }
        }

        /// <summary>
        /// Appends one line per event; a failed write sends the data to the main log instead of
        /// throwing inside the event handler.
        /// </summary>
        internal static void WriteToLog(string filePath, string data)
        {
            try
            {
                File.AppendAllText(filePath, data + Environment.NewLine);
            }
            catch
            {
                // If writing to the log file fails just output it to the main debug log
                _log.Warn($"unable to write GPU check output to log file: {data}");
            }
        }

        /// <summary>
        /// Null or empty input means logging is off and gives null; a path without a directory
        /// yields a file name only.
        /// </summary>
        internal static string GetLogPath(string filePath, Guid guid)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }
            else
            {
                return Path.Combine(
                    Path.GetDirectoryName(filePath) ?? "",
                    $"{Path.GetFileNameWithoutExtension(filePath)}-{guid}{Path.GetExtension(filePath)}");
            }
        }

        /// <summary>
        /// Opening has no timeout, so the expected case is a transport that is already open and
        /// completes synchronously.
        /// </summary>
        internal static async Task OpenMessageTransportAsync(IMessageTransport outPipe)
        {
            _log.Info($"Opening the GPU check named pipe.");
            Task openTask =
                outPipe.OpenAsync(timeout: default);
            if (openTask.Status != TaskStatus.RanToCompletion)
            {
                _log.Warn(
                    $"The underlying NamedPipe should be SecureNamedPipeWrapper, which should be a noop",
                    $"in connecting. If not, we may end up with unexpected hangs.");
            }

            await openTask;
            _log.Info($"Completed opening the GPU check named pipe.");
            // The open counts as successful only when the transport reports itself connected
            // afterwards.
            Check.True(outPipe.Connected, "The GPU check message transport must be connected.");
        }
    }
}
