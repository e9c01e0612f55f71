/*
 * Sets whether SVG content past its viewport stays visible or is clipped.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgOverflow
        : int
    {
        Visible = 0,
        Hidden = 1
    }
}
