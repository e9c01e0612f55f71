/*
 * Meet fits the whole view box inside the viewport, while Slice fills the viewport and crops the
 * excess.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgAspectScaling
        : int
    {
        Meet = 0,
        Slice = 1
    }
}
