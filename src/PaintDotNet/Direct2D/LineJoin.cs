using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies how the joins between path segments (line-to-line, or line-to-curve) in a geometry are drawn.
    /// </summary>
    public enum LineJoin
    {
        /// <summary>
        /// Regular angular vertices.
        /// </summary>
        Miter = 0,

        /// <summary>
        /// Beveled vertices.
        /// </summary>
        Bevel = 1,

        /// <summary>
        /// Rounded vertices.
        /// </summary>
        Round = 2,

        /// <summary>
        /// Regular angular vertices unless the join would extend beyond the miter limit; otherwise, beveled vertices.
        /// </summary>
        MiterOrBevel = 3,
    }
}
