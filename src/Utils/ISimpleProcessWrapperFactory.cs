using System.Diagnostics;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// Creates process wrappers.
    /// </summary>
    public interface ISimpleProcessWrapperFactory
    {
        /// <summary>
        /// Creates an unstarted process that joins <paramref name="jobObject"/>, when given, once started.
        /// </summary>
        IProcessWrapper CreateProcess(IJobObject jobObject, ProcessStartInfo startInfo);
    }
}
