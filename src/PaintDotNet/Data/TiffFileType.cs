/*
 * Provides the TIFF file type, loading and saving through WicHelpers with the built-in WIC codec
 * preferred. Saving is configured through a property collection holding bit depth, quantization
 * algorithm and dither level. The config UI labels those properties, and the Get...FromToken
 * overrides read the chosen values back out of the save token. CreateAllowedBitDepthListFromToken
 * turns the bit-depth choice into the set of pixel formats allowed for the save. OnFinalSave then
 * receives the chosen depth, palette and dither level and writes the flattened image as TIFF.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Quantization;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.Data
{
    internal sealed class TiffFileType
        : InternalFileType
    {
        /// <summary>
        /// Keys for the save properties; the same values look the properties up again in the config
        /// UI and in the save token.
        /// </summary>
        private enum PropertyNames
        {
            BitDepth,
            QuantizationAlgorithm,
            DitherLevel,
        }

        /// <summary>
        /// Values of the bit-depth drop-down. AutoDetect is the default choice, and Bpp8, Bpp4 and
        /// Bpp1 are the indexed depths that enable quantization and dithering.
        /// </summary>
        private enum TiffBitDepthUIChoices
        {
            AutoDetect,
            Bpp32,
            Bpp24,
            Bpp8,
            Bpp4,
            Bpp1,
        }

        /// <summary>
        /// Extension lists come from the WIC registration for the TIFF container and the built-in
        /// vendor, and ToFrozen makes the options read-only before every instance shares them.
        /// </summary>
        private static readonly FileTypeOptions options = new FileTypeOptions()
        {
            LoadExtensions = WicHelpers.GetLoadExtensions(ContainerFormats.Tiff, VendorIDs.MicrosoftBuiltIn),
            SaveExtensions = WicHelpers.GetSaveExtensions(ContainerFormats.Tiff, VendorIDs.MicrosoftBuiltIn),
        }.ToFrozen();

        public TiffFileType()
            : base("TIFF", options)
        {
        }

        protected override Document OnLoad(Stream input)
        {
            // A null container format leaves the choice of decoder to WicHelpers rather than
            // forcing TIFF, while still preferring the built-in codec.
            return WicHelpers.Load(input, containerFormat: null, preferredVendor: VendorIDs.MicrosoftBuiltIn);
        }

        public override PropertyCollection OnCreateSavePropertyCollection()
        {
            var props = new List<Property>();
            var rules = new List<PropertyCollectionRule>();

            // Defaults are automatic bit depth, Wu quantization, and dither level 7 within the
            // inclusive range 0 to 8.
            props.Add(StaticListChoiceProperty.CreateForEnum(PropertyNames.BitDepth, TiffBitDepthUIChoices.AutoDetect, false));
            props.Add(StaticListChoiceProperty.CreateForEnum(PropertyNames.QuantizationAlgorithm, QuantizationAlgorithm.Wu, false));
            props.Add(new Int32Property(PropertyNames.DitherLevel, 7, 0, 8));

            // Quantization and dither only apply to palettized output, so each is bound to the
            // bit-depth choice. The trailing true inverts the match, leaving the property editable
            // only while bit depth is 8, 4 or 1 bpp.
            rules.Add(new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(PropertyNames.QuantizationAlgorithm, PropertyNames.BitDepth, new object[] { TiffBitDepthUIChoices.Bpp8, TiffBitDepthUIChoices.Bpp4, TiffBitDepthUIChoices.Bpp1 }, true));
            rules.Add(new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(PropertyNames.DitherLevel, PropertyNames.BitDepth, new object[] { TiffBitDepthUIChoices.Bpp8, TiffBitDepthUIChoices.Bpp4, TiffBitDepthUIChoices.Bpp1 }, true));
            return new PropertyCollection(props, rules);
        }

        public override ControlInfo OnCreateSaveConfigUI(PropertyCollection props)
        {
            // Starts from the default controls generated for the collection and only overrides
            // labels and control types. The property names used here must match those created in
            // OnCreateSavePropertyCollection so that the lookups resolve.
            ControlInfo configUI = CreateDefaultSaveConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.BitDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.DisplayName"));
            PropertyControlInfo bitDepthPCI = configUI.FindControlForPropertyName(PropertyNames.BitDepth);
            bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.AutoDetect, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.AutoDetect.DisplayName"));
            bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp32, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp32.DisplayName"));
            bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp24, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp24.DisplayName"));
            bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp8, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp8.DisplayName"));
            bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp4, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp4.DisplayName"));
            bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp1, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp1.DisplayName"));
            configUI.SetPropertyControlType(PropertyNames.BitDepth, PropertyControlType.DropDown);

            configUI.SetPropertyControlValue(PropertyNames.QuantizationAlgorithm, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TiffFileType.ConfigUI.QuantizationAlgorithm.DisplayName"));
            PropertyControlInfo quantizationAlgorithmPCI = configUI.FindControlForPropertyName(PropertyNames.QuantizationAlgorithm);

            // Labels every QuantizationAlgorithm value with its localized name, so a new enum
            // member gets a label without changes here.
            foreach (var lev in EnumLocalizer.Create(typeof(QuantizationAlgorithm)).GetLocalizedEnumValues())
            {
                quantizationAlgorithmPCI.SetValueDisplayName(lev.EnumValue, lev.LocalizedName);
            }

            configUI.SetPropertyControlValue(PropertyNames.DitherLevel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TiffFileType.ConfigUI.DitherLevel.DisplayName"));

            return configUI;
        }

        internal override HashSet<SavableBitDepths> CreateAllowedBitDepthListFromToken(PropertyBasedSaveConfigToken token)
        {
            // The choice property holds its value as object, so it is cast back to the UI enum;
            // for example, Bpp4 yields the set {Indexed4}.
            var bitDepthFromToken = (TiffBitDepthUIChoices)token.GetProperty<StaticListChoiceProperty>(PropertyNames.BitDepth).Value;

            HashSet<SavableBitDepths> rv = [];

            switch (bitDepthFromToken)
            {
                // AutoDetect allows all five depths, leaving the final pick to the caller.
                case TiffBitDepthUIChoices.AutoDetect:
                    rv.AddRange(new[] { SavableBitDepths.Bgra32, SavableBitDepths.Bgr24, SavableBitDepths.Indexed8, SavableBitDepths.Indexed4, SavableBitDepths.Indexed1 });
                    break;

                case TiffBitDepthUIChoices.Bpp24:
                    rv.Add(SavableBitDepths.Bgr24);
                    break;

                case TiffBitDepthUIChoices.Bpp32:
                    rv.Add(SavableBitDepths.Bgra32);
                    break;

                case TiffBitDepthUIChoices.Bpp8:
                    rv.Add(SavableBitDepths.Indexed8);
                    break;

                case TiffBitDepthUIChoices.Bpp4:
                    rv.Add(SavableBitDepths.Indexed4);
                    break;

                case TiffBitDepthUIChoices.Bpp1:
                    rv.Add(SavableBitDepths.Indexed1);
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(bitDepthFromToken, nameof(bitDepthFromToken));
            }

            return rv;
        }

        internal override QuantizationAlgorithm GetQuantizationAlgorithmFromToken(PropertyBasedSaveConfigToken token)
        {
            return (QuantizationAlgorithm)token.GetProperty<StaticListChoiceProperty>(PropertyNames.QuantizationAlgorithm).Value;
        }

        /// <summary>
        /// TIFF saving uses no alpha threshold, so this returns 0 whatever the token holds.
        /// </summary>
        internal override int GetAlphaThresholdFromToken(PropertyBasedSaveConfigToken token)
        {
            return 0;
        }

        internal override int GetDitherLevelFromToken(PropertyBasedSaveConfigToken token)
        {
            return token.GetProperty<Int32Property>(PropertyNames.DitherLevel).Value;
        }

        internal override bool GetConvertToSrgbFromToken(PropertyBasedSaveConfigToken token)
        {
            return false;
        }

        internal override void OnFinalSave(Document input, Metadata inputMetadata, Stream output, Surface flattenedImage, SavableBitDepths bitDepth, PaletteTable? paletteTable, int ditherLevel, PropertyBasedSaveConfigToken token, ProgressEventHandler progressCallback)
        {
            // Wraps the flattened surface as a BGRA32 bitmap source for the encoder, and the using
            // declaration disposes it when the method returns.
            using var bitmapSource = flattenedImage.CreateSharedBitmapBgra32();

            // Strip out the SampleFormat EXIF property
            inputMetadata.RemoveExifPropertyItems(ExifPropertyKeys.Image.SampleFormat);

            // DPI comes from the document and the TIFF transcoder maps the remaining metadata.
            // bitDepth, paletteTable and ditherLevel were derived earlier from this type's token
            // and pass straight through with the progress callback.
            WicHelpers.Save(bitmapSource, input.GetDpi(), inputMetadata, output, ContainerFormats.Tiff, VendorIDs.MicrosoftBuiltIn, new TiffMetadataTranscoder(), null, bitDepth, paletteTable, ditherLevel, progressCallback, this);
        }
    }
}
