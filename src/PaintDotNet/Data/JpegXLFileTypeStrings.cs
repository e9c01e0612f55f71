/*
 * Resolves JPEG XL string names to localized text taken from the application's resources.
 */
using PaintDotNet.JpegXL;
using PaintDotNet.Resources;

namespace PaintDotNet.Data
{
    internal sealed class JpegXLFileTypeStrings
        : IJpegXLFileTypeStrings
    {
        public string? TryGetString(JpegXLFileTypeStringNames name)
        {
            // Each listed name maps to "JpegXLFileType.<member name>", for example
            // MetadataPropertyNameGps becomes "JpegXLFileType.MetadataPropertyNameGps". Using
            // nameof keeps the keys in step with renamed members. Any other value gives null.
            string? resKey = name switch
            {
                JpegXLFileTypeStringNames.ConfigUIQualityDisplayName => $"{nameof(JpegXLFileType)}.{nameof(JpegXLFileTypeStringNames.ConfigUIQualityDisplayName)}",
                JpegXLFileTypeStringNames.MetadataPropertyNameExif => $"{nameof(JpegXLFileType)}.{nameof(JpegXLFileTypeStringNames.MetadataPropertyNameExif)}",
                JpegXLFileTypeStringNames.MetadataPropertyNameXmp => $"{nameof(JpegXLFileType)}.{nameof(JpegXLFileTypeStringNames.MetadataPropertyNameXmp)}",
                JpegXLFileTypeStringNames.MetadataPropertyNameIptc => $"{nameof(JpegXLFileType)}.{nameof(JpegXLFileTypeStringNames.MetadataPropertyNameIptc)}",
                JpegXLFileTypeStringNames.MetadataPropertyNameGps => $"{nameof(JpegXLFileType)}.{nameof(JpegXLFileTypeStringNames.MetadataPropertyNameGps)}",
                JpegXLFileTypeStringNames.MetadataPropertyNameExifGps => $"{nameof(JpegXLFileType)}.{nameof(JpegXLFileTypeStringNames.MetadataPropertyNameExifGps)}",
                _ => null,
            };

            if (resKey is not null)
            {
                // Only listed names reach the resource lookup, and ReturnMarkedString sets how
                // that lookup treats a key it cannot find. Unlisted names return null without a
                // lookup.
                string text = PdnResources.GetString(resKey, KeyNotFoundResult.ReturnMarkedString);
                return text;
            }
            else
            {
                return null;
            }
        }
    }
}
