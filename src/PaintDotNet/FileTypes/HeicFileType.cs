/*
 * Binds the HEIF base type to the HEIC codec info and the name "HEIC", and exposes that codec's
 * decoder and encoder availability without needing an instance.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Codecs;

namespace PaintDotNet.FileTypes;

internal sealed class HeicFileType
    : HeifFileType
{
    public static bool IsDecoderAvailable => HeifCodecInfos.Heic.IsDecoderAvailable;

    public static bool IsEncoderAvailable => HeifCodecInfos.Heic.IsEncoderAvailable;

    public HeicFileType(IFileTypeHost host)
        : base(host, "HEIC", HeifCodecInfos.Heic)
    {
    }
}
