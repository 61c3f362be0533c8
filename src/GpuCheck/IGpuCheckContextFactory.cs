namespace Google.Play.Games.GpuCheck
{
    /// <summary>
    /// Builds the launch context of one GPU check helper run.
    /// </summary>
    public interface IGpuCheckContextFactory
    {
        /// <summary>
        /// Creates a new pipe pair and the start info of the helper that writes to it.
        /// </summary>
        IGpuCheckContext CreateGpuCheckContext();
    }
}
