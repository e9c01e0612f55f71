using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies stroke and join options that are applied to a segment when it is added to a geometry sink object.
    /// </summary>
    [Flags]
    public enum PathSegmentOptions
    {
        /// <summary>
        /// No options are specified.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Ignore the associated stroke for this segment.
        /// </summary>
        ForceUnstroked = 0x00000001,

        /// <summary>
        /// Create joins that are round, regardless of the geometrys specified line-join type.
        /// </summary>
        ForceRoundLineJoin = 0x00000002,
    }
}
