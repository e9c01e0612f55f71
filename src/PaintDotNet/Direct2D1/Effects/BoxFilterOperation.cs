/*
 * Box filter operation selector: Min, Max or MinMaxFloat16, numbered 0 to 2.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal enum BoxFilterOperation
    {
        Min = 0,
        Max = 1,
        MinMaxFloat16 = 2
    }
}
