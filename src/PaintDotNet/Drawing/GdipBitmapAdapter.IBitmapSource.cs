using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Drawing
{
    internal partial class GdipBitmapAdapter
    {
        // IBitmapSource takes the source rectangle by reference and names the palette read
        // GetPalette; both forward to this class's own members. A GDI+ bitmap gives no palette
        // here, as CopyPalette says.
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }

        IPalette IBitmapSource.GetPalette()
        {
            return this.CopyPalette()!;
        }
    }
}
