/*
 * Writes an image container to a stream given to Initialize, with container-level color contexts,
 * palette, preview, thumbnail and metadata writer. CreateNewFrame is internal, so frames can be
 * created only within this assembly.
 */
using PaintDotNet.ComponentModel;
using System.IO;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapEncoderProxy.cs.
public interface IBitmapEncoder
    : IInternalImpl, IObjectRef
{
    ContainerFormat ContainerFormat { get; }

    IBitmapEncoderInfo EncoderInfo { get; }

    IMetadataQueryWriter Metadata { get; }

    void Commit();

    internal IBitmapFrameEncode CreateNewFrame(out IPropertyBag2 encoderOptions);

    void Initialize(Stream stream);

    void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts);

    void SetPalette(IPalette palette);

    void SetPreview(IBitmapSource preview);

    void SetThumbnail(IBitmapSource thumbnail);
}
