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

        /// <summary>
        /// The older name of <see cref="ReadOnly"/>, which the PNG XMP encoder of the older
        /// metadata coders writes its iTXt entry with.
        /// </summary>
        PartialXmp = ReadOnly,
    }
}
