namespace PaintDotNet.Threading
{
    /// <summary>
    /// Specifies the type of waiting to use.
    /// </summary>
    internal enum WaitType
    {
        /// <summary>
        /// Uses some sensible default for waiting.
        /// </summary>
        Default, // 0

        /// <summary>
        /// The wait will pump messages - both the GUI message queue, and PDN's message queue (if configured).
        /// </summary>
        Pumping, // 1

        /// <summary>
        /// The wait will block without pumping any messages.
        /// </summary>
        Blocking, // 2

        /// <summary>
        /// An older name of <see cref="Blocking"/>: the source (calling) thread waits without pumping.
        /// </summary>
        SourceThread = Blocking,
    }
}
