/*
 * Declares an untyped composite bitmap source that reports a colour profile and a separate
 * compositing colour profile.
 */
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by ICompositeBitmapSourceProxy.Internal.cs.
internal interface ICompositeBitmapSource
    : IIccBitmapSource, IBitmapSource
{
    IColorProfile ColorProfile { get; }

    IColorProfile CompositingColorProfile { get; }
}
