/*
 * Declares the HEIC file type as a HEIF file type bound to the HEIC codec information.
 */
using PaintDotNet.Imaging;
using Windows.Graphics.Imaging;
using Windows.Storage;

namespace PaintDotNet.Data
{
    internal sealed class HeicFileType
        : HeifFileType
    {
        public HeicFileType()
            : base(
                "HEIC",
                HeifCodecInfos.Heic)
        {
        }
    }
}
