/*
 * Typed view of a blend source: Destination and Source have pixel type TPixel, and the non-generic
 * interface properties return those same objects.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal interface IBlendBitmapSource<TPixel>
    : IBlendBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
    IBitmapSource<TPixel> Destination { get; }
    IBitmapSource<TPixel> Source { get; }

    IBitmapSource IBlendBitmapSource.Destination => Destination;
    IBitmapSource IBlendBitmapSource.Source => Source;
}
