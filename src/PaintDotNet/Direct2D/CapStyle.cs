/*
 * Shape drawn at line ends: flat, square, round or triangle.
 */
namespace PaintDotNet.Direct2D
{
    public enum CapStyle
        : int
    {
        Flat = 0x0000,
        Square = 0x0001,
        Round = 0x0002,
        Triangle = 0x0003,
    }
}
