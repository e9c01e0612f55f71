/*
 * SVG display values; None hides the element.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgDisplay
        : int
    {
        Inline = 0,
        None = 1
    }
}
