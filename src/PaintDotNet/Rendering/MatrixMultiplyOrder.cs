namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Where a new transform goes relative to the current one. With row vectors, a prepended matrix
    /// acts first (in the current local space, tx * current) and an appended one acts last (in the
    /// already transformed space, current * tx).
    /// </summary>
    public enum MatrixMultiplyOrder
    {
        Prepend = 0,
        Append = 1,

        /// <summary>
        /// The new transform replaces the current one.
        /// </summary>
        Replace = 2,

        /// <summary>
        /// The name the device context extensions use for <see cref="Prepend"/>.
        /// </summary>
        PrependTransformation = Prepend,

        /// <summary>
        /// The name the device context extensions use for <see cref="Append"/>.
        /// </summary>
        AppendTransformation = Append,
    }
}
