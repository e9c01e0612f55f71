/*
 * Composite modes for a visual; the members run 0 to 2, with Inherit at -1.
 */
namespace PaintDotNet.DirectComposition
{
    internal enum CompositionCompositeMode
        : int
    {
        SourceOver = 0,
        DestinationInvert = 1,
        MinBlend = 2,
        Inherit = -1,
    }
}
