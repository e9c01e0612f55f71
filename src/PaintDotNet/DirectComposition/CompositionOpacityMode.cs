/*
 * Opacity modes for a visual, with Inherit at -1 beside Layer 0 and Multiply 1.
 */
namespace PaintDotNet.DirectComposition
{
    internal enum CompositionOpacityMode
        : int
    {
        Layer = 0,
        Multiply = 1,
        Inherit = -1,
    }
}
