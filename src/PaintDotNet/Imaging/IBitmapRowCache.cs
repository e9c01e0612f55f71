/*
 * Gives access to rows of a source bitmap, returning a requested row as a read-only pixel span.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Imaging;

internal interface IBitmapRowCache<TPixel>
    : IObjectRef,
      IIsDisposed
    where TPixel : unmanaged, INaturalPixelInfo
{
    IBitmapSource<TPixel> Source { get; }
    ReadOnlySpan<TPixel> GetRow(int row);
}
