namespace PaintDotNet.Imaging
{
    /// <summary>
    /// CommitXmpPacket throws ArgumentException for None.
    /// </summary>
    public enum XmpPacketWrapperType
    {
        /// <summary>
        /// No packet wrappers.
        /// </summary>
        None = 0,

        /// <summary>
        /// A readonly packet wrapper.
        /// </summary>
        ReadOnly = 1,

        /// <summary>
        /// A writable packet wrapper.
        /// </summary>
        Writable = 2,
    }
}
