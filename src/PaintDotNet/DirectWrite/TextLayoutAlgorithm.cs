namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Specifies a text layout algorithm.
    /// </summary>
    internal enum TextLayoutAlgorithm
    {
        /// <summary>
        /// Normal DirectWrite.
        /// </summary>
        DirectWrite = 0,

        /// <summary>
        /// GDI classic mode.
        /// </summary>
        Gdi = 1,

        /// <summary>
        /// GDI natural mode.
        /// </summary>
        GdiNatural = 2,

        // Older names of the members above, as callers still use them.
        Normal = DirectWrite,
        Ideal = DirectWrite,
        GdiClassic = Gdi
    }
}
