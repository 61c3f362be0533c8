/*
 * Prepares, without starting it, an external check process that reports back over a secure named
 * pipe. CreateGpuCheckContext turns CreateOption into command-line arguments, a pipe pair named
 * from a prefix plus a fresh Guid, and a ProcessStartInfo with its environment edits. It hands the
 * child the pipe's server handle value as an argument. Everything is wrapped in a private context
 * that owns the pipe handle and transport. If a tracking list was supplied, each new context is
 * added to it, and the caller disposes contexts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Google.Hpe.Utils;
using Google.Play.Games.Ipc;

namespace Google.Play.Games.GpuCheck
{
    /// <summary>
    /// Default implementation of <see cref="IGpuCheckContextFactory"/>.
    /// </summary>
    public class GpuCheckContextFactory : IGpuCheckContextFactory
    {
        /// <summary>
        /// Optional list that receives each created context; when null, contexts are not tracked.
        /// </summary>
        private readonly IList<IGpuCheckContext> _createdContext;
        private readonly CreateOption _createOption;
        private readonly INamedPipeService _namedPipeServiceRef;

        /// <summary>
        /// Uses default options and no tracking list.
        /// </summary>
        public GpuCheckContextFactory(INamedPipeService namedPipeServiceRef)
            : this(namedPipeServiceRef, new CreateOption(), null)
        {
        }

        public GpuCheckContextFactory(
            INamedPipeService namedPipeServiceRef,
            CreateOption createOption,
            IList<IGpuCheckContext> createdContext = null)
        {
            this._namedPipeServiceRef = Require.NotNull(namedPipeServiceRef);
            // The options are stored as given and read on every CreateGpuCheckContext call.
            this._createOption = createOption;
            this._createdContext = createdContext;
        }

        public IGpuCheckContext CreateGpuCheckContext()
        {
            var args = new ArgumentStringBuilder();
            // Extra arguments come first, in list order, ahead of the pipe handle arguments.
            foreach (var arg in this._createOption.ExtraArgumentList)
            {
                args.Append(arg);
            }

            // A new Guid per call keeps pipe names unique, for example "service-gpu_check-ipc-"
            // followed by the Guid with the default prefix, and is kept on the context.
            Guid processGuid = Guid.NewGuid();
            var securePipePair = this._namedPipeServiceRef.CreateSecureNamedPipePair(
                $"{this._createOption.OutPipeNamePrefix}{processGuid}");

            args.Append("--out-pipe-handle");
            // The child gets the numeric value of the server handle, while the SafeHandle itself
            // stays owned by the context and is released in its Dispose.
            args.Append(securePipePair.ServerHandle.DangerousGetHandle().ToString());

            var processStartInfo = new ProcessStartInfo
            {
                Arguments = args.ToString(),
                FileName = this._createOption.FileName,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = this._createOption.StdoutLogFileName != null,
                RedirectStandardError = this._createOption.StderrLogFileName != null,
            };

            foreach (var entry in this._createOption.Environment)
            {
                // A null value removes the variable from the inherited environment; any other
                // value adds or overrides it.
                if (entry.Value == null)
                {
                    processStartInfo.Environment.Remove(entry.Key);
                }
                else
                {
                    processStartInfo.Environment[entry.Key] = entry.Value;
                }
            }

            var context = new GpuCheckContext(securePipePair)
            {
                ProcessGuid = processGuid,
                ProcessStartInfo = processStartInfo,
                StdoutLogFilePath = this._createOption.StdoutLogFileName,
                StderrLogFilePath = this._createOption.StderrLogFileName,
            };
            try
            {
                this._createdContext?.Add(context);
            }
            catch
            {
                // No one other than the calling code is aware of this context, so immediately dispose it
                context.Dispose();

                // and rethrow
                throw;
            }

            return context;
        }

        /// <summary>
        /// Immutable launch settings with init-only properties; unset properties keep the defaults
        /// below.
        /// </summary>
        public record CreateOption
        {
            /// <summary>
            /// One shared empty read-only map serves as the default environment, so no edits are
            /// applied unless a map is given.
            /// </summary>
            private static readonly IReadOnlyDictionary<string, string> _emptyDict =
                new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());

            public string[] ExtraArgumentList { get; init; } = Array.Empty<string>();

            public string FileName { get; init; } = "gpu_check.exe";

            public IReadOnlyDictionary<string, string> Environment { get; init; } = _emptyDict;

            /// <remarks>
            /// Prefix used to assemble the output pipe name.
            /// </remarks>
            public string OutPipeNamePrefix { get; init; } = "service-gpu_check-ipc-";

            public string StdoutLogFileName { get; init; }

            public string StderrLogFileName { get; init; }
        }

        /// <summary>
        /// Owns the server handle and message transport of one pipe pair; Dispose releases both and
        /// then sets Disposed.
        /// </summary>
        private class GpuCheckContext : IGpuCheckContext
        {
            private readonly SafeHandle _outPipeServerHandle;

            public GpuCheckContext(INamedPipeService.SecurePipePair securePipePair)
            {
                // Both parts of the pair must be non-null, or construction fails before anything
                // is owned.
                this._outPipeServerHandle = Require.NotNull(securePipePair.ServerHandle);
                this.OutPipe = Require.NotNull(securePipePair.MessageTransport);
            }

            public Guid ProcessGuid { get; init; }

            public ProcessStartInfo ProcessStartInfo { get; init; } = new ProcessStartInfo();

            public IMessageTransport OutPipe { get; }

            public bool Disposed { get; private set; }

            public string StdoutLogFilePath { get; set; }

            public string StderrLogFilePath { get; set; }

            public void Dispose()
            {
                this._outPipeServerHandle.Dispose();
                this.OutPipe.Dispose();
                this.Disposed = true;
            }
        }
    }
}
