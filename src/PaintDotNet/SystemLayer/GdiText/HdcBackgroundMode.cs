/*
 * Whether text background is painted; default zero means Opaque.
 */
namespace PaintDotNet.SystemLayer.GdiText
{
    public enum HdcBackgroundMode
        : int
    {
        Opaque = 0,
        Transparent = 1,
    }
}
