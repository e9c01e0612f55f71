using PaintDotNet.Imaging;

namespace PaintDotNet.Drawing
{
    internal partial class GdipBitmapLockAdapter
    {
        // IBitmapLock gives the buffer size as a native-sized count.
        nuint IBitmapLock.BufferSize => this.BufferSize;
    }

    internal partial class GdipBitmapLockAdapter<TPixel>
    {
        // The locked bits, typed as the adapter's pixel.
        unsafe TPixel* IBitmapLock<TPixel>.Buffer => (TPixel*)this.Buffer;
    }
}
