/*
 * Border mode values for a visual; the enum is int-backed, so Inherit can be -1.
 */
namespace PaintDotNet.DirectComposition
{
    internal enum CompositionBorderMode
        : int
    {
        Soft = 0,
        Hard = 1,
        Inherit = -1,
    }
}
