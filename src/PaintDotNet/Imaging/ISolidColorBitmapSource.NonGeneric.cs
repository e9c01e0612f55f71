/*
 * Exposes a solid source's color by writing its raw bytes into a buffer.
 */
using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

internal interface ISolidColorBitmapSource
    : IBitmapSource
{
    void GetColor(Span<byte> buffer);
}
