namespace PaintDotNet.Imaging;

internal static partial class CicpHelpers
{
    /// <summary>
    /// The source as an ICC bitmap source that a colour transform can start from: PQ and HLG
    /// pixels, which no ICC curve describes, are first decoded to linear light in a linear profile
    /// of their primaries (see TryCreateCicpDecodeKernel); any other CICP colour space is
    /// described by the ICC profile made from it. The caller owns the result.
    /// </summary>
    internal static IIccBitmapSource CreateColorTransformableBitmap(
        IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace)
    {
        if (TryCreateCicpDecodeKernel(factory, source, sourceCicpColorSpace, out IIccBitmapSource<ColorRgba128Float>? kernel))
        {
            return kernel;
        }

        using IColorProfile colorProfile = CreateColorProfile(sourceCicpColorSpace);
        return IccBitmapSource.Create(source, colorProfile);
    }
}
