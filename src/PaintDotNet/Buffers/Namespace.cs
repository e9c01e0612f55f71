namespace PaintDotNet.Buffers
{
    // Named in a using directive of GammaConversionBitmapTransform, which uses none of its types.
}
