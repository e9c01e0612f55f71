/*
 * Chooses a metadata transcoder for a container format by comparing it with == against each known
 * ContainerFormats value in turn and building the transcoder for the first match.
 */
using PaintDotNet.Imaging.Png;

namespace PaintDotNet.Imaging;

internal abstract partial class MetadataTranscoder
{
    /// <summary>
    /// Picks the transcoder for a decoder's container format; a format without metadata support
    /// gets the null transcoder, whose encoder discards metadata.
    /// </summary>
    public static MetadataTranscoder Create(ContainerFormat containerFormat)
    {
        // Every branch, the fallback included, builds a new instance, so two calls never return
        // the same object.
        if (containerFormat == ContainerFormats.Jpeg)
        {
            return new JpegMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Png)
        {
            return new PngMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Tiff)
        {
            return new TiffMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Gif)
        {
            return new GifMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.JpegXR)
        {
            return new JpegXRMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Heif)
        {
            return new HeifMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Bmp)
        {
            return new BmpMetadataTranscoder();
        }
        else
        {
            // Any value not matched above lands here, whatever format it names, and no exception
            // is thrown for an unknown format.
            return new NullMetadataTranscoder();
        }
    }
}
