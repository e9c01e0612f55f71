using PaintDotNet;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.Versioning;
using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a bitmap frame's image data (with optional colors and
/// metadata) that comes from a bitmap decoder.
/// The bitmap frame decode is owned by a bitmap decoder.
/// </summary>
public interface IBitmapFrameDecode
    : IBitmapSource, IInternalImpl
{
    IReadOnlyList<IColorContext> ColorContexts { get; }

    IMetadataQueryReader Metadata { get; }

    IBitmapSource? Thumbnail { get; }
}
