/*
 * Chooses antialiasing: PerPrimitive is zero, and Aliased is one.
 */
namespace PaintDotNet.Direct2D
{
    public enum AntialiasMode
        : int
    {
        PerPrimitive = 0x0000,
        Aliased = 0x0001,
    }
}
