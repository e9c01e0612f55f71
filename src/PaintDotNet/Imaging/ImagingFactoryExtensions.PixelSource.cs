using PaintDotNet.ComponentModel;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging;

public static partial class ImagingFactoryExtensions
{
    /// <summary>
    /// The source as the scaler's input: premultiplied four-float pixels in BGRA order (the
    /// scaler's channel order), companded or linear as the gamma mode says, with the colour profile
    /// of the matching encoding. The pixel source holds its own reference to the converted bitmap.
    /// </summary>
    private static IPixelSource ConvertBitmapToPixelSourcePbgra128Float(
        IImagingFactory factory,
        IBitmapSource source,
        IColorProfile? colorProfile,
        GammaMode? gammaMode)
    {
        GammaMode dstGammaMode = gammaMode.GetValueOrDefault();
        using IBitmapSource<ColorPrgba128Float> sourcePrgba128F = factory.ConvertBitmapToPrgba128Float(source, colorProfile, dstGammaMode);
        using IBitmapSource<ColorPrgba128Float> sourcePbgra128F = Xyzw128ToZyxw128FormatConverter<ColorPrgba128Float>.Create(sourcePrgba128F);

        IColorProfile profile = colorProfile ?? source.PixelFormat.GetDefaultColorProfileNoAddRef();
        IColorProfile dstProfile = dstGammaMode == GammaMode.Linear ? profile.LinearizeNoAddRef() : profile;

        return sourcePbgra128F.AsPixelSource(
            MagicScalerHelpers.GetPbgra128FloatFormat(dstGammaMode),
            dstProfile);
    }
}
