/*
 * Supplies localized strings to the AVIF plugin by mapping each supported string name to a
 * resource key and looking it up in PdnResources.
 */
using PaintDotNet.Avif;
using PaintDotNet.Resources;

namespace PaintDotNet.Data
{
    internal sealed class AvifFileTypeStrings : IAvifFileTypeStrings
    {
        public string? TryGetString(AvifFileTypeStringNames name)
        {
            // Fifteen names map to "AvifFileType." plus the enum name, so MemoryError becomes
            // "AvifFileType.MemoryError"; any other value maps to null.
            string? resName = name switch
            {
                AvifFileTypeStringNames.RuntimeInitializationError or
                AvifFileTypeStringNames.MemoryError or
                AvifFileTypeStringNames.MalformedOrUnsupported or
                AvifFileTypeStringNames.NoTrackError or
                AvifFileTypeStringNames.UnknownTrackError or
                AvifFileTypeStringNames.SaveFailureError or
                AvifFileTypeStringNames.UnknownError or
                AvifFileTypeStringNames.Lossless or
                AvifFileTypeStringNames.Lossy or
                AvifFileTypeStringNames.SaveSourceImage or
                AvifFileTypeStringNames.SaveAs or
                AvifFileTypeStringNames.BitDepth or
                AvifFileTypeStringNames.HardwareDecode or
                AvifFileTypeStringNames.AnimationFullFrame or
                AvifFileTypeStringNames.AnimationBitDepthIgnoredError
                => $"AvifFileType.{name}",

                _ => null,
            };

            // A null key skips the resource lookup, and the method returns null.
            if (resName is not null)
            {
                return PdnResources.GetString(resName);
            }
            else
            {
                return null;
            }
        }
    }
}
