/*
 * Chooses gamma space: standard RGB (zero) or linear (one).
 */
namespace PaintDotNet.Direct2D
{
    public enum Gamma
        : int
    {
        StandardRGB = 0,
        Linear = 1,
    }
}
