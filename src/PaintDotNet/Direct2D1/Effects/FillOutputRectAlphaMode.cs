/*
 * Alpha mode used when filling the output rectangle, premultiplied or straight, from 1.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal enum FillOutputRectAlphaMode
    {
        Premultiplied = 1,
        Straight = 2
    }
}
