/*
 * Writes PNG output to one stream given at construction, using zlib settings chosen once and
 * handed to each frame. The encoder keeps no image state of its own. CreateNewFrame builds a
 * LibPngBitmapFrameEncode that shares the stream, level and strategy, and gives the caller a small
 * option bag. Color contexts, palette, preview, thumbnail and encoder info are not offered, and
 * the matching members throw NotSupportedException.
 */
using System;
using System.IO;
using System.IO.Compression;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging.Png;

internal sealed class LibPngBitmapEncoder
    : RefTrackedObject,
    IBitmapEncoder
{
    private readonly Stream stream;
    private readonly ZLibCompressionStrategy compressionStrategy;
    private readonly int compressionLevel;

    /// <summary>
    /// Delegates to the frame encoder, so the encoder and its frames accept the same pixel formats.
    /// </summary>
    public static bool IsNativePixelFormat(in PixelFormat format)
    {
        return LibPngBitmapFrameEncode.IsNativePixelFormat(in format);
    }

    internal LibPngBitmapEncoder(
        Stream stream,
        ZLibCompressionStrategy compressionStrategy = ZLibCompressionStrategy.Default,
        int compressionLevel = 3)
    {
        // Levels use zlib's 0 to 9 scale, and the default of 3 falls inside it.
        Validate.IsClamped(compressionLevel, 0, 9, nameof(compressionLevel));

        this.stream = stream;
        this.compressionStrategy = compressionStrategy;
        this.compressionLevel = compressionLevel;
    }

    public ContainerFormat ContainerFormat => ContainerFormats.Png;

    public IBitmapEncoderInfo EncoderInfo
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public IMetadataQueryWriter? Metadata => null;

    public IBitmapFrameEncode CreateNewFrame(out IPropertyBag2? encoderOptions)
    {
        // The using declaration releases the factory reference when the method returns, which is
        // after the property bag has been built from it.
        using var imagingFactory = ImagingFactory.Instance.CastOrCreateRef<IImagingComponentFactory>();
        // The bag reports interlacing off and the filter left unspecified.
        encoderOptions =
            imagingFactory.Ref.CreateEncoderPropertyBag(
                [
                    new(PngEncoderOptions.InterlaceOption.Name, PngEncoderOptions.InterlaceOption.ToNative(false)),
                    new(PngEncoderOptions.FilterOption.Name, PngEncoderOptions.FilterOption.ToNative(PngFilterOption.Unspecified))
                ]
            );

        // Each call makes a new frame encoder that writes to the same stream with the level and
        // strategy stored at construction.
        return new LibPngBitmapFrameEncode(
            stream,
            compressionLevel,
            compressionStrategy);
    }

    /// <summary>
    /// The stream can only be set through the constructor, so this always throws
    /// WrongStateException.
    /// </summary>
    public void Initialize(Stream stream) => throw new WrongStateException();

    public void Commit()
    {
    }

    public void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts) => throw new NotSupportedException();

    public void SetPalette(IPalette palette) => throw new NotSupportedException();

    public void SetPreview(IBitmapSource preview) => throw new NotSupportedException();

    public void SetThumbnail(IBitmapSource thumbnail) => throw new NotSupportedException();
}
