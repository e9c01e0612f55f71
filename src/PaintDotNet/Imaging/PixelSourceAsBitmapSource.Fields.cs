using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging
{
    internal sealed partial class PixelSourceAsBitmapSource
    {
        // The scaler's pixel source that the pixels are read from; owned when it is disposable.
        private IPixelSource pixelSource;
    }

    internal sealed partial class PixelSourceAsBitmapSource<TPixel>
    {
        // The scaler's pixel source that the pixels are read from; owned when it is disposable.
        private IPixelSource pixelSource;
    }
}
