/*
 * Blend used when drawing primitives; SourceOver is zero and so is the default.
 */
namespace PaintDotNet.Direct2D1
{
    public enum PrimitiveBlend
        : int
    {
        SourceOver = 0,
        Copy = 1,
        Min = 2,
        Add = 3,
        Max = 4,
    }
}
