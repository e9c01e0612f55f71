/*
 * Chooses the fill rule for overlapping figures: alternate or winding.
 */
namespace PaintDotNet.Direct2D
{
    public enum FillMode
        : int
    {
        Alternate = 0x0000,
        Winding = 0x0001,
    }
}
