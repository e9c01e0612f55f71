namespace PaintDotNet;

internal static class Int32SquareExtensions
{
    /// <summary>
    /// The value times itself, as the disc tests of the blur kernels use it.
    /// </summary>
    public static int Square(this int x)
    {
        return x * x;
    }
}
