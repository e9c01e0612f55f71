/*
 * Builds a file-type bitmap source when the pixel type is known only at run time. Create reads the
 * source's pixel format, and that format's Invoke calls FactoryDispatch.Invoke with the matching
 * TPixel, which views the source as typed and constructs a FileTypeBitmapSource of that type.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal static class FileTypeBitmapSource
{
    private sealed class FactoryDispatch
        : IPixelFormatFunc<(IBitmapSource Source, IColorContext? colorContext), IFileTypeBitmapSource>
    {
        private FactoryDispatch()
        {
        }

        public IFileTypeBitmapSource Invoke<TPixel>(
            in (IBitmapSource Source, IColorContext? colorContext) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // This typed view is disposed on return, since the new object's constructor takes its
            // own reference to the source.
            using var bitmapSource = context.Source.CreateRef<IBitmapSource<TPixel>>();
            return new FileTypeBitmapSource<TPixel>(bitmapSource, context.colorContext);
        }

        public static readonly FactoryDispatch Instance = new();
    }

    public static IFileTypeBitmapSource Create(IBitmapSource source, IColorContext? colorContext)
    {
        var dispatch = FactoryDispatch.Instance;
        var pixelFormat = source.PixelFormat;
        var functionContext = (source, colorContext);
        return pixelFormat.Invoke(dispatch, ref functionContext);
    }

    public static IFileTypeBitmapSource<TPixel> Create<TPixel>(
        IBitmapSource<TPixel> source,
        IColorContext? colorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return new FileTypeBitmapSource<TPixel>(source, colorContext);
    }
}
