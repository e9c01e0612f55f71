/*
 * Looks up localized JPEG XL save-option strings for both the current strings interface and the
 * obsolete one.
 */
using PaintDotNet.FileTypes.JpegXL;
using PaintDotNet.Resources;
using System;
using System.Text;

namespace PaintDotNet.FileTypes
{
    internal sealed class JpegXLFileTypeStrings
        : IJpegXLFileTypeStrings, PaintDotNet.JpegXL.IJpegXLFileTypeStrings
    {
        public string? TryGetString(JpegXLFileTypeStringNames name)
        {
            // Only the six known names map to a resource name, so any other enum value returns
            // null without a lookup. For example, Effort becomes the key "JpegXLFileType.Effort".
            string? resName = name switch
            {
                JpegXLFileTypeStringNames.LossyLossless => nameof(JpegXLFileTypeStringNames.LossyLossless),
                JpegXLFileTypeStringNames.Quality => nameof(JpegXLFileTypeStringNames.Quality),
                JpegXLFileTypeStringNames.Effort => nameof(JpegXLFileTypeStringNames.Effort),
                JpegXLFileTypeStringNames.BitDepth => nameof(JpegXLFileTypeStringNames.BitDepth),
                JpegXLFileTypeStringNames.BitrateModifier => nameof(JpegXLFileTypeStringNames.BitrateModifier),
                JpegXLFileTypeStringNames.DecodeSpeedModifier => nameof(JpegXLFileTypeStringNames.DecodeSpeedModifier),
                _ => null
            };

            if (resName is not null)
            {
                string localName = "JpegXLFileType." + resName;
                return PdnResources.GetString(localName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Converts the old enum to the new one by numeric value, so the two enums must keep
        /// matching numbers for each name.
        /// </summary>
        [Obsolete]
        string? PaintDotNet.JpegXL.IJpegXLFileTypeStrings.TryGetString(PaintDotNet.JpegXL.JpegXLFileTypeStringNames name)
        {
            return TryGetString((JpegXLFileTypeStringNames)name);
        }
    }
}
