/*
 * Chooses how alpha is treated: unknown, premultiplied, straight or ignored.
 */
namespace PaintDotNet.Direct2D
{
    public enum AlphaMode
        : int
    {
        Unknown = 0,
        Premultiplied = 1,
        Straight = 2,
        Ignore = 3,
    }
}
