/*
 * Pixels are described by size, resolution, pixel format and palette, and CopyPixels copies them,
 * optionally limited to a source rectangle, into a caller-owned buffer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.Versioning;
using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a source of bitmap image data.
/// </summary>
public interface IBitmapSource
    : IObjectRef
{
    unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);

    PixelFormat PixelFormat { get; }

    Vector2Double Resolution { get; }

    SizeInt32 Size { get; }

    IPalette GetPalette();
}
