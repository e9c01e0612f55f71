/*
 * How content beyond its edges repeats: clamp, wrap or mirror.
 */
namespace PaintDotNet.Direct2D
{
    public enum ExtendMode
        : int
    {
        Clamp = 0x0000,
        Wrap = 0x0001,
        Mirror = 0x0002,
    }
}
