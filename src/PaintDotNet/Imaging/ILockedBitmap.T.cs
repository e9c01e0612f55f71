using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Numerics;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by GeneratedProxies.cs; the typed window and clipper as
// LockedBitmapToLockedBitmapTProxy forwards them (and BitmapBase implements them).
internal interface ILockedBitmap<TPixel>
    : ILockedBitmap, IBitmap<TPixel>, IBitmap, IBitmapSource, IBitmapLock<TPixel>, IBitmapLock, IBitmapCreateWindow<TPixel>, IBitmapCreateWindow, IBitmapSourceCreateClipper<TPixel>, IBitmapSourceCreateClipper
    where TPixel : unmanaged, INaturalPixelInfo
{
}
