/*
 * Brush fill choices: solid, hatched, or none.
 */
namespace PaintDotNet
{
    internal enum BrushFillType
    {
        Solid,
        Hatch,
        None
    }
}
