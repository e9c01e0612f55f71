/*
 * Chooses simplification output: cubics and lines, or lines only.
 */
namespace PaintDotNet.Direct2D
{
    public enum GeometrySimplificationOption
        : int
    {
        CubicsAndLines = 0,
        Lines = 1,
    }
}
