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
    }
}
