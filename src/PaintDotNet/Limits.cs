/*
 * Hard size limits, all powers of two. Canvas coordinates run from -2^20 to 2^20, so the canvas
 * width and height are 2^21, which is 2,097,152. An image may be at most 2^19 pixels on each side,
 * which is 524,288, a quarter of the canvas extent.
 */
namespace PaintDotNet;

internal static class Limits
{
    public static class Canvas
    {
        public const int Left = -(1 << 20);
        public const int Top = -(1 << 20);
        public const int Right = 1 << 20;
        public const int Bottom = 1 << 20;
        public const int Width = 1 << 21;
        public const int Height = 1 << 21;
    }

    public static class Image
    {
        public const int MaxWidth = 1 << 19;
        public const int MaxHeight = 1 << 19;
    }
}
