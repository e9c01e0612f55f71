/*
 * Decodes an image container from a stream passed to Initialize, and exposes its frames, color
 * contexts, metadata reader, palette, preview and thumbnail. QueryCapability reports what the
 * decoder can do with a stream.
 */
using PaintDotNet.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapDecoderProxy.cs.
public interface IBitmapDecoder
    : IInternalImpl, IObjectRef
{
    IReadOnlyList<IColorContext> ColorContexts { get; }

    ContainerFormat ContainerFormat { get; }

    IBitmapDecoderInfo DecoderInfo { get; }

    IReadOnlyList<IBitmapFrameDecode> Frames { get; }

    IMetadataQueryReader Metadata { get; }

    IPalette Palette { get; }

    IBitmapSource Preview { get; }

    IBitmapSource Thumbnail { get; }

    void Initialize(Stream stream, BitmapDecodeOptions cacheOptions);

    BitmapDecoderCapabilities QueryCapability(Stream stream);
}
