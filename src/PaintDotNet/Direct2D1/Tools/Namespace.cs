namespace PaintDotNet.Direct2D1.Tools
{
    // Imported by AffineTransform2DEffect2.19.cs, which uses none of its types.
}
