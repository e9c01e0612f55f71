using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Numerics;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by GeneratedProxies.cs.
internal interface ISolidColorBitmap
    : ISolidColorBitmapSource, ILockedBitmap, IBitmap, IBitmapSource, IBitmapLock
{
}
