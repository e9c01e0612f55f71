/*
 * Each frame takes its size, pixel format, resolution, palette, color contexts, thumbnail and
 * optional metadata writer. Pixels arrive either as raw rows or from a bitmap source, followed by
 * Commit.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet;
using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Performs the encoding of an individual image frame.
/// </summary>
public interface IBitmapFrameEncode
    : IInternalImpl, IObjectRef
{
    IMetadataQueryWriter? Metadata { get; }

    void Commit();

    internal void Initialize(IPropertyBag2? encoderOptions);

    void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts);

    void SetPalette(IPalette palette);

    void SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat);

    void SetResolution(Vector2Double dpi);

    void SetSize(SizeInt32 size);

    void SetThumbnail(IBitmapSource thumbnail);

    /// <summary>
    /// Takes a raw pointer, so the buffer must stay valid and unmoved for the whole call.
    /// </summary>
    unsafe void WritePixels(int lineCount, void* pBuffer, int bufferStride, uint bufferSize);

    void WriteSource(IBitmapSource bitmapSource, in RectInt32? sourceRect = default);
}
