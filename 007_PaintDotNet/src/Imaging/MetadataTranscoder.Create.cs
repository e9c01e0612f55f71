namespace PaintDotNet.Imaging;

internal abstract partial class MetadataTranscoder
{
    /// <summary>
    /// The transcoder for a container format: each format with a transcoder of its own gets it
    /// (BMP with its defaults, so without colour profiles), and any other format gets the null
    /// transcoder, which reads no metadata and writes none.
    /// </summary>
    public static MetadataTranscoder Create(in ContainerFormat containerFormat)
    {
        if (containerFormat == ContainerFormats.Bmp)
        {
            return new BmpMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Gif)
        {
            return new GifMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Heif)
        {
            return new HeifMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Jpeg)
        {
            return new JpegMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.JpegXR)
        {
            return new JpegXRMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Png)
        {
            return new PngMetadataTranscoder();
        }
        else if (containerFormat == ContainerFormats.Tiff)
        {
            return new TiffMetadataTranscoder();
        }
        else
        {
            return new NullMetadataTranscoder();
        }
    }
}
