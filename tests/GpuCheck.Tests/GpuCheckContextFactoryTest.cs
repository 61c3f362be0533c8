/*
 * Checks GpuCheckContextFactory.CreateGpuCheckContext against real named pipes, which
 * RecordingPipeService records as it creates them. The first test covers these points: the pipe
 * name is built from the context's ProcessGuid, the extra arguments are quoted and the server
 * handle is appended, a null environment value removes that variable, stdout is redirected only
 * when a log file is named, and the new context is added to the caller's list. It also checks that
 * Dispose closes the server handle and disconnects the pipe. The second test passes an empty array
 * as the list, and an array's Add throws NotSupportedException. It checks that the pipes are still
 * released.
 */
using System;
using System.Collections.Generic;
using Google.Play.Games.Ipc;
using Xunit;

namespace Google.Play.Games.GpuCheck.Tests
{
    public class GpuCheckContextFactoryTest
    {
        /// <summary>
        /// "a b.jsonl" contains a space, so it has to be quoted. PATH maps to null to test that a
        /// variable is removed. Only a stdout log is named, so stderr is expected to stay
        /// unredirected.
        /// </summary>
        private static readonly GpuCheckContextFactory.CreateOption _option = new()
        {
            FileName = "helper",
            ExtraArgumentList = new[] { "--messages", "a b.jsonl" },
            Environment = new Dictionary<string, string> { ["GPU_CHECK_SET"] = "1", ["PATH"] = null },
            StdoutLogFileName = "gpu.log",
        };

        [Fact]
        public void CreateGpuCheckContextBuildsTheLaunchContext()
        {
            var pipes = new RecordingPipeService();
            var created = new List<IGpuCheckContext>();

            IGpuCheckContext context = new GpuCheckContextFactory(pipes, _option, created).CreateGpuCheckContext();

            var (pipeName, pair) = pipes.Created[0];
            // The pipe name is "service-gpu_check-ipc-" followed by the context's ProcessGuid.
            Assert.Equal($"service-gpu_check-ipc-{context.ProcessGuid}", pipeName);
            // The server handle's numeric value is the last argument, after the quoted extra
            // arguments.
            Assert.Equal(
                $"--messages \"a b.jsonl\" --out-pipe-handle {pair.ServerHandle.DangerousGetHandle()}",
                context.ProcessStartInfo.Arguments);
            Assert.Equal("1", context.ProcessStartInfo.Environment["GPU_CHECK_SET"]);
            Assert.False(context.ProcessStartInfo.Environment.ContainsKey("PATH"));
            Assert.True(context.ProcessStartInfo.RedirectStandardOutput);
            Assert.False(context.ProcessStartInfo.RedirectStandardError);
            // Assert.Single fails unless the list holds exactly one item, and returns that item
            // for the Same check.
            Assert.Same(context, Assert.Single(created));
            // The pipe is already connected when CreateGpuCheckContext returns, before any process
            // is started.
            Assert.True(context.OutPipe.Connected);

            context.Dispose();

            Assert.True(pair.ServerHandle.IsClosed);
            Assert.False(context.OutPipe.Connected);
        }

        [Fact]
        public void CreateGpuCheckContextDisposesTheContextWhenTheListRejectsIt()
        {
            var pipes = new RecordingPipeService();

            Assert.Throws<NotSupportedException>(
                () => new GpuCheckContextFactory(pipes, _option, Array.Empty<IGpuCheckContext>()).CreateGpuCheckContext());

            var (_, pair) = pipes.Created[0];
            // The failed Add throws out of CreateGpuCheckContext, yet the test expects both pipe
            // ends to be released.
            Assert.True(pair.ServerHandle.IsClosed);
            Assert.False(pair.MessageTransport.Connected);
        }

        /// <summary>
        /// Creates real pipes and keeps them, so that the test sees what a context did with them.
        /// </summary>
        private sealed class RecordingPipeService : INamedPipeService
        {
            /// <summary>
            /// Pairs are kept in creation order, so Created[0] is the pipe of the first context.
            /// </summary>
            public List<(string, INamedPipeService.SecurePipePair)> Created { get; } = new();

            public INamedPipeService.SecurePipePair CreateSecureNamedPipePair(string pipeName)
            {
                // Uses the real NamedPipeService, so the handles checked are genuine
                // operating-system handles.
                var pair = new NamedPipeService().CreateSecureNamedPipePair(pipeName);
                this.Created.Add((pipeName, pair));
                return pair;
            }
        }
    }
}
