namespace PaintDotNet.Rendering
{
    /// <summary>
    /// By position, Point is 0, Linear 1 and Spline 2, so reordering renumbers them.
    /// </summary>
    public enum FunctionInterpolationMode
    {
        Point,
        Linear,
        Spline,

        /// <summary>
        /// Cubic pieces whose slopes keep the curve monotonic between the points: it never
        /// overshoots them (Curves takes its lookup tables from it).
        /// </summary>
        MonotonicCubic,
    }
}
