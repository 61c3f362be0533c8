/*
 * Tests GpuCheckMessageRetriever from start to finish. One test runs the real gpu_check helper
 * with a two-line messages file. It expects two results, then null, and a run log with one line
 * per message sent. The other tests replace the process with FakeHelper, which writes chosen bytes
 * to the pipe handle named in the arguments. These cover a payload that fails to parse, a length
 * that cannot be read, an already-cancelled read, and a helper that exits without writing, where
 * null comes after the exit delay. One more launches a real long-running process. It checks that
 * DisposeAsync, even when called twice, ends the process, completes a pending read with null and
 * disposes the context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Hpe.Utils;
using Google.Hpe.Utils.Timing;
using Google.Play.Games.Ipc;
using Microsoft.Win32.SafeHandles;
using Xunit;

namespace Google.Play.Games.GpuCheck.Tests
{
    public class GpuCheckMessageRetrieverTest
    {
        /// <summary>
        /// A short exit delay passed to the retrievers, so tests that wait for it still finish
        /// quickly.
        /// </summary>
        private static readonly TimeSpan _exitDelay = TimeSpan.FromMilliseconds(100);

        [Fact]
        public async Task ReadsTheHelpersMessagesThenNullAndLogsItsOutput()
        {
            // The folder prefix contains a space, so the messages and log paths must survive
            // argument quoting.
            string dir = Directory.CreateTempSubdirectory("gpu check ").FullName;
            string messages = Path.Combine(dir, "messages.jsonl");
            File.WriteAllLines(messages, new[]
            {
                "{\"result\": {\"gpuProperties\": [{\"vulkanDeviceProperties\": {\"deviceName\": \"first\"}}]}}",
                "{\"result\": {\"gpuProperties\": [{\"vulkanDeviceProperties\": {\"deviceName\": \"second\"}}]}}",
            });
            var factory = new GpuCheckContextFactory(
                new NamedPipeService(),
                new GpuCheckContextFactory.CreateOption
                {
                    FileName = Path.Combine(AppContext.BaseDirectory, "gpu_check"),
                    ExtraArgumentList = new[] { "--messages", messages },
                    StdoutLogFileName = Path.Combine(dir, "gpu.log"),
                });
            var retriever = new GpuCheckMessageRetriever(
                null, factory, new SimpleProcessWrapperFactory(), new DelayerLite(), _exitDelay);

            await using IGpuMessageResultTransport transport = retriever.Create();

            foreach (string name in new[] { "first", "second" })
            {
                GpuCheckMessageResult result = await transport.ReadNextMessageAsync();
                Assert.Equal(name, result.Value.Result.GpuProperties[0].VulkanDeviceProperties.DeviceName);
            }

            Assert.Null(await transport.ReadNextMessageAsync());
            // StdoutLogFileName is gpu.log, and the test expects exactly one run-specific file
            // matching gpu-*.log beside it; the pattern does not match gpu.log itself.
            string log = Assert.Single(Directory.GetFiles(dir, "gpu-*.log"));
            Assert.Equal(2, File.ReadAllLines(log).Count(line => line.StartsWith("Sent a GPU check message")));
        }

        /// <summary>
        /// First case: the prefix 00 00 00 02 announces two bytes, and FF FF follow. That is a
        /// whole frame that fails to parse, so MessageParseError is expected. Second case: FF FF FF
        /// FF is -1 as a signed big-endian int, so no frame can be read, and NamedPipeReadError is
        /// expected.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0, 0, 0, 2, 0xFF, 0xFF }, GpuCheckMessageResult.Types.Failure.Types.Reason.MessageParseError)]
        [InlineData(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, GpuCheckMessageResult.Types.Failure.Types.Reason.NamedPipeReadError)]
        public async Task ABadFrameGivesAFailure(byte[] output, GpuCheckMessageResult.Types.Failure.Types.Reason reason)
        {
            // The fake never exits, so the result can only come from what it wrote to the pipe.
            var helper = new FakeHelper(output, exits: false);
            await using IGpuMessageResultTransport transport = helper.CreateRetriever().Create();

            GpuCheckMessageResult result = await transport.ReadNextMessageAsync();

            Assert.Equal(reason, result.Failure.Reason);
        }

        [Fact]
        public async Task ACancelledReadThrows()
        {
            var helper = new FakeHelper(Array.Empty<byte>(), exits: false);
            await using IGpuMessageResultTransport transport = helper.CreateRetriever().Create();

            // ThrowsAnyAsync also accepts subclasses such as TaskCanceledException.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(
                () => transport.ReadNextMessageAsync(new CancellationToken(canceled: true)));
        }

        [Fact]
        public async Task AHelperThatExitsWithoutSendingGivesNullAfterTheExitDelay()
        {
            // Writes nothing and marks itself exited during Start.
            var helper = new FakeHelper(Array.Empty<byte>(), exits: true);
            await using IGpuMessageResultTransport transport = helper.CreateRetriever().Create();
            var stopwatch = Stopwatch.StartNew();

            Assert.Null(await transport.ReadNextMessageAsync());
            // The 20 ms margin allows for timer granularity; the null must not arrive much sooner
            // than the exit delay.
            Assert.True(stopwatch.Elapsed >= _exitDelay - TimeSpan.FromMilliseconds(20));
        }

        [Fact]
        public async Task DisposeAsyncEndsAHelperThatStillRunsOnce()
        {
            var created = new List<IGpuCheckContext>();
            // A real shell that sleeps for 60 seconds without writing, with no log files named.
            var factory = new GpuCheckContextFactory(
                new NamedPipeService(),
                new GpuCheckContextFactory.CreateOption { FileName = "sh", ExtraArgumentList = new[] { "-c", "sleep 60" } },
                created);
            IGpuMessageResultTransport transport = new GpuCheckMessageRetriever(
                null, factory, new SimpleProcessWrapperFactory(), new DelayerLite()).Create();
            // The read is started before disposal, so it is still pending when DisposeAsync runs.
            Task<GpuCheckMessageResult> pendingRead = transport.ReadNextMessageAsync();
            var stopwatch = Stopwatch.StartNew();

            await transport.DisposeAsync();
            // A second DisposeAsync is expected to complete without error.
            await transport.DisposeAsync();

            Assert.Null(await pendingRead);
            // Finishing well under the 60-second sleep shows the process was ended, not waited
            // for.
            Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(30));
            Assert.True(created[0].Disposed);
        }

        /// <summary>
        /// Stands in for the helper process: on Start it writes the given bytes to the pipe handle
        /// named in its arguments, and it exits when told to.
        /// </summary>
        private sealed class FakeHelper : ISimpleProcessWrapperFactory, IProcessWrapper
        {
            /// <summary>
            /// RunContinuationsAsynchronously keeps continuations of WaitForExitAsync off the
            /// thread that calls SetResult inside Start.
            /// </summary>
            private readonly TaskCompletionSource _exited = new(TaskCreationOptions.RunContinuationsAsynchronously);
            private readonly bool _exits;
            private readonly byte[] _output;
            /// <summary>
            /// Captured by CreateProcess and read by Start, so Start only works after
            /// CreateProcess.
            /// </summary>
            private ProcessStartInfo _startInfo;

            public FakeHelper(byte[] output, bool exits)
            {
                this._output = output;
                this._exits = exits;
            }

            /// <summary>
            /// Handlers are dropped because the fake never produces output lines.
            /// </summary>
            public event EventHandler<string> OutputDataReceived { add { } remove { } }

            public event EventHandler<string> ErrorDataReceived { add { } remove { } }

            /// <summary>
            /// The factory is built from only the pipe service, with no launch options.
            /// </summary>
            public GpuCheckMessageRetriever CreateRetriever() => new(
                null, new GpuCheckContextFactory(new NamedPipeService()), this, new DelayerLite(), _exitDelay);

            public IProcessWrapper CreateProcess(IJobObject jobObject, ProcessStartInfo startInfo)
            {
                this._startInfo = startInfo;
                return this;
            }

            public void Start()
            {
                // The pipe handle is the last space-separated argument, where the context factory
                // appends it.
                string handle = this._startInfo.Arguments.Split(' ').Last();
                // ownsHandle false leaves the handle open after the stream is disposed, because
                // the context owns it. A buffer size of 1 turns off FileStream buffering, so the
                // bytes go straight to the pipe.
                using (var pipe = new FileStream(new SafeFileHandle(nint.Parse(handle), ownsHandle: false), FileAccess.Write, 1))
                {
                    pipe.Write(this._output);
                }

                // Completing _exited lets WaitForExitAsync finish, which is what the exit-delay
                // test depends on.
                if (this._exits)
                {
                    this._exited.SetResult();
                }
            }

            /// <summary>
            /// WaitAsync lets a cancelled token end the wait without marking the process as exited.
            /// </summary>
            public Task WaitForExitAsync(CancellationToken cancellationToken = default) =>
                this._exited.Task.WaitAsync(cancellationToken);

            /// <summary>
            /// TrySetResult does not throw if Start already completed the task or Exit is called
            /// again.
            /// </summary>
            public void Exit() => this._exited.TrySetResult();

            public void Dispose()
            {
            }
        }
    }
}
