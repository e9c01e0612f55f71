#pragma warning disable IDE0060 // Remove unused parameter

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// A prefix for an SVG path command.
    /// </summary>
    public enum SvgPathCommandPrefix
    {
        /// <summary>
        /// Numeric values index the command letters, combined with a suffix for case.
        /// </summary>
        Move = 0,
        Line = 1,
        Cubic = 2,
        Quadratic = 3,
        Arc = 4,
        Horizontal = 5,
        Vertical = 6,
        CubicSmooth = 7,
        QuadraticSmooth = 8,
    }

    /// <summary>
    /// A suffix for an SVG path command.
    /// </summary>
    public enum SvgPathCommandSuffix
    {
        /// <summary>
        /// Absolute coordinates versus offsets from the current point.
        /// </summary>
        Absolute = 0,
        Relative = 1,
    }
}
