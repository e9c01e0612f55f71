/*
 * Tells FillOpacityMask whether the mask holds graphics or text, and which kind of text rendering
 * it uses.
 */
namespace PaintDotNet.Direct2D1
{
    public enum OpacityMaskContent
        : int
    {
        Graphics = 0,
        TextNatural = 1,
        TextGdiCompatible = 2,
    }
}
