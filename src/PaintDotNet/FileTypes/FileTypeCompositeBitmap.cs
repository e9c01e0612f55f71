/*
 * Factory for composite bitmaps, built from a typed or untyped source plus a profile, or from an
 * ICC source that carries its own profile. Untyped calls dispatch on the source's pixel format to
 * the matching generic constructor, the same way FileTypeBitmapSource does. The ICC overloads
 * first replace a missing profile with the default for the source's pixel format, so the composite
 * receives that default rather than none.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal static class FileTypeCompositeBitmap
{
    private sealed class FactoryDispatch
        : IPixelFormatFunc<(IBitmapSource Source, IColorProfile? colorProfile), IFileTypeCompositeBitmap>
    {
        private FactoryDispatch()
        {
        }

        public IFileTypeCompositeBitmap Invoke<TPixel>(
            in (IBitmapSource Source, IColorProfile? colorProfile) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The typed view is disposed on return, and the composite takes its own reference
            // through its base constructor.
            using var bitmapSource = context.Source.CreateRef<IBitmapSource<TPixel>>();
            return new FileTypeCompositeBitmap<TPixel>(bitmapSource, context.colorProfile);
        }

        public static readonly FactoryDispatch Instance = new();
    }

    public static IFileTypeCompositeBitmap Create(IBitmapSource source, IColorProfile? colorProfile)
    {
        var dispatch = FactoryDispatch.Instance;
        var pixelFormat = source.PixelFormat;
        var functionContext = (source, colorProfile);
        return pixelFormat.Invoke(dispatch, ref functionContext);
    }

    public static IFileTypeCompositeBitmap Create(IIccBitmapSource source)
    {
        var iccSource = source;
        var colorProfile = source.ColorProfile;
        if (colorProfile is null)
        {
            var pixelFormat = source.PixelFormat;
            // A source without a profile of its own falls back to its pixel format's default.
            colorProfile = pixelFormat.GetDefaultColorProfileNoAddRef();
        }
        // Goes through the untyped overload, which dispatches on the pixel format once more.
        return FileTypeCompositeBitmap.Create(iccSource, colorProfile);
    }

    public static IFileTypeCompositeBitmap<TPixel> Create<TPixel>(
        IBitmapSource<TPixel> source,
        IColorProfile? colorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return new FileTypeCompositeBitmap<TPixel>(source, colorProfile);
    }

    public static IFileTypeCompositeBitmap<TPixel> Create<TPixel>(
        IIccBitmapSource<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        var rgbaSource = source;
        var colorProfile = source.ColorProfile;
        if (colorProfile is null)
        {
            var pixelFormat = source.PixelFormat;
            colorProfile = pixelFormat.GetDefaultColorProfileNoAddRef();
        }
        return new FileTypeCompositeBitmap<TPixel>(rgbaSource, colorProfile);
    }
}
