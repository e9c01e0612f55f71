/*
 * Bundles an optional HDR flag, CICP color space, content light level and mastering display
 * volume. IsEmpty is true only when all four are null.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal readonly record struct HdrCicpMetadata(
    bool? IsHdr,
    CicpColorSpace? ColorSpace,
    ContentLightLevel? ContentLightLevel,
    MasteringDisplayColorVolume? MasteringDisplayColorVolume)
{
    public bool IsEmpty  => !(IsHdr.HasValue || ColorSpace.HasValue || ContentLightLevel.HasValue || MasteringDisplayColorVolume.HasValue);
}
