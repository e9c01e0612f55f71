/*
 * Names two curve kinds with explicit values 0 and 1, which stay fixed if members are reordered.
 */
namespace PaintDotNet.Shapes.Lines
{
    internal enum CurveType
    {
        Spline = 0,
        Bezier = 1,
    }
}
