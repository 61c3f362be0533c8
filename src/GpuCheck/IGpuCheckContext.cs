using System;
using System.Diagnostics;
using Google.Play.Games.Ipc;

namespace Google.Play.Games.GpuCheck
{
    /// <summary>
    /// What one GPU check helper run is started with; disposing it closes the pipe.
    /// </summary>
    public interface IGpuCheckContext : IDisposable
    {
        /// <summary>
        /// Names the run's pipe and its log files.
        /// </summary>
        Guid ProcessGuid { get; }

        ProcessStartInfo ProcessStartInfo { get; }

        /// <summary>
        /// This process's end of the pipe that the helper writes its messages to.
        /// </summary>
        IMessageTransport OutPipe { get; }

        bool Disposed { get; }

        /// <summary>
        /// The configured stdout log path, or null when stdout is not logged.
        /// </summary>
        string StdoutLogFilePath { get; }

        /// <summary>
        /// The configured stderr log path, or null when stderr is not logged.
        /// </summary>
        string StderrLogFilePath { get; }
    }
}
