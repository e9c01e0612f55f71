/*
 * Internal factory hook that builds a buffered bitmap source over a source.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

internal interface IImagingFactoryInternal
    : IObjectRef
{
    IBitmapSource CreateBufferedBitmap(
        IBitmapSource source,
        IBitmap buffer,
        int maxBufferHeightLog2);
}
