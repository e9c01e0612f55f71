using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Gdi
{
    /// <summary>
    /// A window or clipper onto the DIB section reads and writes the same pixel memory through
    /// its locks (which Lock serves from this bitmap's buffer); the window holds a reference to
    /// this bitmap until it is disposed.
    /// </summary>
    internal sealed partial class DibSectionRgb<TPixel>
    {
        public IBitmap<TPixel> CreateWindow(RectInt32 rect)
        {
            return new BitmapWindow<TPixel>(this, rect);
        }

        IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
        {
            return CreateWindow(rect);
        }

        IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect)
        {
            return CreateWindow(rect);
        }

        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            return CreateWindow(rect);
        }
    }
}
