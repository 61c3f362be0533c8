using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// An <see cref="IProcessWrapper"/> over <see cref="Process"/>.
    /// </summary>
    public class SimpleProcessWrapper : IProcessWrapper
    {
        private readonly IJobObject _jobObject;
        private readonly Process _process;

        public SimpleProcessWrapper(IJobObject jobObject, ProcessStartInfo startInfo)
        {
            this._jobObject = jobObject;
            this._process = new Process { StartInfo = Require.NotNull(startInfo) };
            // The final event of each stream carries null and is not passed on.
            this._process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    this.OutputDataReceived?.Invoke(this, e.Data);
                }
            };
            this._process.ErrorDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    this.ErrorDataReceived?.Invoke(this, e.Data);
                }
            };
        }

        public event EventHandler<string> OutputDataReceived;

        public event EventHandler<string> ErrorDataReceived;

        /// <summary>
        /// Starts the process, adds it to the job object when one is given, and begins reading its
        /// redirected output.
        /// </summary>
        public void Start()
        {
            this._process.Start();
            this._jobObject?.AddProcess(this._process);
            if (this._process.StartInfo.RedirectStandardOutput)
            {
                this._process.BeginOutputReadLine();
            }

            if (this._process.StartInfo.RedirectStandardError)
            {
                this._process.BeginErrorReadLine();
            }
        }

        public Task WaitForExitAsync(CancellationToken cancellationToken = default) =>
            this._process.WaitForExitAsync(cancellationToken);

        /// <summary>
        /// Kills the process and its children, then waits for it to exit.
        /// </summary>
        public void Exit()
        {
            this._process.Kill(entireProcessTree: true);
            this._process.WaitForExit();
        }

        public void Dispose() => this._process.Dispose();
    }
}
