/*
 * Builds a new SimpleProcessWrapper for each request from the given job object and start info; the
 * tests supply their own factory instead.
 */
using System.Diagnostics;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// Default implementation of <see cref="ISimpleProcessWrapperFactory"/>.
    /// </summary>
    public class SimpleProcessWrapperFactory : ISimpleProcessWrapperFactory
    {
        public IProcessWrapper CreateProcess(IJobObject jobObject, ProcessStartInfo startInfo)
        {
            return new SimpleProcessWrapper(jobObject, startInfo);
        }
    }
}
