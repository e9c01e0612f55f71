using System.Linq;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Builds sources that read float pixels from a source and hand back the same pixels in half
    /// precision.
    /// </summary>
    internal interface IBitmapConverterFloatToHalfFactory
    {
        /// <summary>
        /// Creates an BitmapSource that will return half pixels when CopyPixels is called from full pixels sourced from the given float producing bitmapsource.
        /// </summary>
        /// <typeparam name="TPixelFloat">The float bitmap pixel type of the given producing source.</typeparam>
        /// <typeparam name="TPixelHalf">The half type of the pixel it will return from CopyPixels.</typeparam>
        /// <param name="source">The float producing source.</param>
        IBitmapSource<TPixelHalf> CreateFloatToHalfConverter<TPixelFloat, TPixelHalf>(IBitmapSource<TPixelFloat> source)
            where TPixelFloat : unmanaged, INaturalPixelInfo
            where TPixelHalf : unmanaged, INaturalPixelInfo;
    }
}
