/*
 * Loads and saves JPEG XR images through the WIC helpers with the built-in codec vendor. The
 * property collection and config UI collect quality and bit depth. The token getters report a
 * fixed zero alpha threshold, zero dithering, no sRGB conversion and a set of allowed bit depths.
 * OnFinalSave then encodes the flattened surface using the depth and palette chosen from that set.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace PaintDotNet.Data
{
    internal sealed class JpegXRFileType
        : InternalFileType
    {
        public JpegXRFileType()
            : base("JPEG XR", options)
        {
        }

        public override PropertyCollection OnCreateSavePropertyCollection()
        {
            // Quality is an integer from 0 to 100 that starts at 90. Bit depth is a choice over
            // BitDepthUIChoices that starts at AutoDetect.
            List<Property> props =
                [
                    new Int32Property(PropertyNames.Quality, 90, 0, 100),
                    StaticListChoiceProperty.CreateForEnum<BitDepthUIChoices>(
                        PropertyNames.BitDepth,
                        BitDepthUIChoices.AutoDetect,
                        false),
                ];

            return new PropertyCollection(props);
        }

        public override ControlInfo OnCreateSaveConfigUI(PropertyCollection props)
        {
            // The labels reuse the JPEG quality and PNG bit depth resource strings. Bit depth is
            // shown as radio buttons, with a display name set for each of the three choices.
            ControlInfo configUI = PropertyBasedFileType.CreateDefaultSaveConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("JpegFileType.ConfigUI.Quality.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.BitDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.DisplayName"));

            PropertyControlInfo bitDepthPCI = configUI.FindControlForPropertyName(PropertyNames.BitDepth);
            configUI.SetPropertyControlType(PropertyNames.BitDepth, PropertyControlType.RadioButton);
            bitDepthPCI.SetValueDisplayName(BitDepthUIChoices.AutoDetect, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.AutoDetect.DisplayName"));
            bitDepthPCI.SetValueDisplayName(BitDepthUIChoices.Bpp32, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp32.DisplayName"));
            bitDepthPCI.SetValueDisplayName(BitDepthUIChoices.Bpp24, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp24.DisplayName"));

            return configUI;
        }

        /// <summary>
        /// The same three extensions are accepted for both loading and saving.
        /// </summary>
        static readonly FileTypeOptions options = new()
        {
            LoadExtensions = [".jxr", ".wdp", ".wmp"],
            SaveExtensions = [".jxr", ".wdp", ".wmp"],
        };

        protected override Document OnLoad(Stream input)
        {
            // Leaves the container format unset and fixes the codec vendor to the built-in one,
            // then passes both by read-only reference.
            ContainerFormat? inputFormat = null;
            Imaging.VendorID? inputCodecVendor = VendorIDs.MicrosoftBuiltIn;
            return WicHelpers.Load(input, in inputFormat, in inputCodecVendor);
        }

        /// <summary>
        /// These three getters ignore the token and always return zero threshold, zero dither and
        /// no sRGB conversion.
        /// </summary>
        internal override int GetAlphaThresholdFromToken(PropertyBasedSaveConfigToken token)
        {
            return 0;
        }

        internal override int GetDitherLevelFromToken(PropertyBasedSaveConfigToken token)
        {
            return 0;
        }

        internal override bool GetConvertToSrgbFromToken(PropertyBasedSaveConfigToken token)
        {
            return false;
        }

        internal override HashSet<SavableBitDepths> CreateAllowedBitDepthListFromToken(PropertyBasedSaveConfigToken token)
        {
            // Reads the choice property through Property<object?> and casts its value back to the
            // enum. The null-forgiving operator assumes the token holds a value.
            var bitDepthFromToken = (BitDepthUIChoices)((Property<object?>)token.GetProperty<StaticListChoiceProperty>(PropertyNames.BitDepth)).Value!;

            HashSet<SavableBitDepths> allowedBitDepths = [];

            // AutoDetect allows both Bgr24 and Bgra32 and leaves the pick to the caller. Bpp24 and
            // Bpp32 each allow only their own depth. Any other enum value throws.
            switch (bitDepthFromToken)
            {
                case BitDepthUIChoices.AutoDetect:
                    allowedBitDepths.AddRange([SavableBitDepths.Bgr24, SavableBitDepths.Bgra32]);
                    break;

                case BitDepthUIChoices.Bpp24:
                    _ = allowedBitDepths.Add(SavableBitDepths.Bgr24);
                    break;

                case BitDepthUIChoices.Bpp32:
                    _ = allowedBitDepths.Add(SavableBitDepths.Bgra32);
                    break;

                default:
                    throw bitDepthFromToken.InvalidEnumArgumentException(nameof(bitDepthFromToken));
            }

            return allowedBitDepths;
        }

        internal override void OnFinalSave(Document input, Metadata? inputMetadata, Stream output, Surface flattenedImage, SavableBitDepths bitDepth, PaletteTable paletteTable, int ditherLevel, PropertyBasedSaveConfigToken token, ProgressEventHandler progressCallback)
        {
            // Turns the 0 to 100 quality into a 0.0 to 1.0 image quality option, for example 90
            // becomes 0.9f. Casting to float before dividing avoids integer division, which would
            // turn 90 into 0.
            int quality = ((Property<int>)token.GetProperty<Int32Property>(PropertyNames.Quality)).Value;

            Dictionary<PropertyBagKey, object> options = new()
            {
                { WmpEncoderOptions.ImageQuality, (float)quality / 100.0f },
            };

            using IBitmapSource<ColorBgra32> bitmap =
                flattenedImage.CreateSharedBitmapBgra32();

            // Writes a WMP container with the built-in codec. Metadata is converted through
            // JpegXRMetadataTranscoder, and the call passes the shared Bgra32 view of the surface,
            // the document DPI, and the bit depth and palette chosen upstream.
            WicHelpers.Save(
                bitmap,
                input.GetDpi(),
                inputMetadata,
                output,
                ContainerFormats.Wmp,
                VendorIDs.MicrosoftBuiltIn,
                new JpegXRMetadataTranscoder(),
                options,
                bitDepth,
                paletteTable,
                0,
                progressCallback,
                this);
        }

        public enum BitDepthUIChoices
        {
            AutoDetect,
            Bpp32,  // BGRA32
            Bpp24,  // BGR24
        }

        /// <summary>
        /// The enum members serve as property keys in the collection, the config UI and the token
        /// lookups.
        /// </summary>
        private enum PropertyNames
        {
            Quality,
            BitDepth,
        }
    }
}
