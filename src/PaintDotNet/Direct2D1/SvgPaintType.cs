/*
 * Kinds of SVG paint: none, a color, the current color, a URI, or a URI with a fallback.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgPaintType
        : int
    {
        None = 0,
        Color = 1,
        CurrentColor = 2,
        Uri = 3,
        UriNone = 4,
        UriColor = 5,
        UriCurrentColor = 6
    }
}
