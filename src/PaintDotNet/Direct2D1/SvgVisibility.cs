/*
 * SVG visibility values; Visible is the zero value and so is the default.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgVisibility
        : int
    {
        Visible = 0,
        Hidden = 1
    }
}
