/*
 * Connects BMP to the property-based file type framework. Loading goes entirely through WicLoader.
 * The nested Saver defines the save options (bit depth, quantization, dither level), with rules
 * that lock the palette options where they cannot apply, and gives them display names for the UI.
 * It passes the chosen quantization and dither level, along with a fixed alpha threshold and no
 * sRGB conversion, to the base saver. It then writes the pixels through WicHelpers.Save.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.FileTypes;

/// <summary>
/// BMP through the Windows Imaging Component codec, as TIFF is: the bit depth is chosen (or
/// detected) by the saver, and a 32-bit image is written with the version 5 header, which keeps
/// its alpha.
/// </summary>
internal sealed class BmpFileType
    : InternalPropertyBasedFileType<BmpFileType>,
      IBmpFileType
{
    /// <summary>
    /// Both extension lists are read from the Microsoft WIC BMP codec, and the options are frozen
    /// so they can be shared unchanged.
    /// </summary>
    private static readonly FileTypeOptions options = (FileTypeOptions.Create() with
    {
        LoadExtensions = WicHelpers.GetLoadExtensions(ContainerFormats.Bmp, VendorIDs.Microsoft),
        SaveExtensions = WicHelpers.GetSaveExtensions(ContainerFormats.Bmp, VendorIDs.Microsoft),
        IsSavingConfigurable = true
    }).ToFrozen();

    public BmpFileType(IFileTypeHost host)
        : base(host, "BMP", options)
    {
    }

    protected override LoaderBase OnCreatePropertyBasedLoader2()
    {
        // Loading is left entirely to the generic WIC loader.
        return new WicLoader(this, ContainerFormats.Bmp);
    }

    protected override SaverBase OnCreateSaverT3()
    {
        return new Saver(this);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    private sealed class Saver
        : SaverBase
    {
        public Saver(BmpFileType fileType)
            : base(fileType)
        {
        }

        protected override PropertyCollection OnCreateDefaultSaveProperties()
        {
            // Defaults: auto-detected bit depth, octree quantization, dither level 7 (0 to 8).
            List<Property> props = [
                StaticListChoiceProperty.CreateForEnum(SavePropertyNames.BitDepth, BmpBitDepthUIChoices.AutoDetect),
                StaticListChoiceProperty.CreateForEnum(SavePropertyNames.QuantizationAlgorithm, ColorQuantizationAlgorithm.Octree),
                new Int32Property(SavePropertyNames.DitherLevel, 7, 0, 8)
                ];

            // The indexed depths, the only ones that use a palette.
            object[] indexedChoices = [BmpBitDepthUIChoices.Bpp8, BmpBitDepthUIChoices.Bpp4, BmpBitDepthUIChoices.Bpp1];
            // With inverse set, quantization and dither level stay read-only unless bit depth is
            // 8, 4 or 1 bpp. At 32 bpp, 24 bpp or auto-detect they are locked.
            List<PropertyCollectionRule> propertyRules = [
                new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(SavePropertyNames.QuantizationAlgorithm, SavePropertyNames.BitDepth, indexedChoices, inverse: true),
                new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(SavePropertyNames.DitherLevel, SavePropertyNames.BitDepth, indexedChoices, inverse: true)
                ];

            return new PropertyCollection(props, propertyRules);
        }

        protected override ControlInfo OnCreateSaveOptionsUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultSaveOptionsUI(props);

            // The display names for bit depth and all six of its choices come from resources, and
            // the choice is shown as a drop-down.
            configUI.SetPropertyControlValue(SavePropertyNames.BitDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BmpFileType.ConfigUI.BitDepth.DisplayName"));
            PropertyControlInfo bitDepthPCI = configUI.FindControlForPropertyName(SavePropertyNames.BitDepth);
            bitDepthPCI.SetValueDisplayName(BmpBitDepthUIChoices.AutoDetect, PdnResources.GetString("BmpFileType.ConfigUI.BitDepth.AutoDetect.DisplayName"));
            bitDepthPCI.SetValueDisplayName(BmpBitDepthUIChoices.Bpp32, PdnResources.GetString("BmpFileType.ConfigUI.BitDepth.Bpp32.DisplayName"));
            bitDepthPCI.SetValueDisplayName(BmpBitDepthUIChoices.Bpp24, PdnResources.GetString("BmpFileType.ConfigUI.BitDepth.Bpp24.DisplayName"));
            bitDepthPCI.SetValueDisplayName(BmpBitDepthUIChoices.Bpp8, PdnResources.GetString("BmpFileType.ConfigUI.BitDepth.Bpp8.DisplayName"));
            bitDepthPCI.SetValueDisplayName(BmpBitDepthUIChoices.Bpp4, PdnResources.GetString("BmpFileType.ConfigUI.BitDepth.Bpp4.DisplayName"));
            bitDepthPCI.SetValueDisplayName(BmpBitDepthUIChoices.Bpp1, PdnResources.GetString("BmpFileType.ConfigUI.BitDepth.Bpp1.DisplayName"));
            configUI.SetPropertyControlType(SavePropertyNames.BitDepth, PropertyControlType.DropDown);

            configUI.SetPropertyControlValue(SavePropertyNames.QuantizationAlgorithm, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BmpFileType.ConfigUI.QuantizationAlgorithm.DisplayName"));
            PropertyControlInfo qPCI = configUI.FindControlForPropertyName(SavePropertyNames.QuantizationAlgorithm);
            // Only the two quantization algorithms listed here get display names.
            qPCI.SetValueDisplayName(ColorQuantizationAlgorithm.MedianCut, PdnResources.GetString("QuantizationAlgorithm.MedianCut"));
            qPCI.SetValueDisplayName(ColorQuantizationAlgorithm.Octree, PdnResources.GetString("QuantizationAlgorithm.Octree"));

            configUI.SetPropertyControlValue(SavePropertyNames.DitherLevel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BmpFileType.ConfigUI.DitherLevel.DisplayName"));

            return configUI;
        }

        protected override ColorQuantizationAlgorithm GetQuantizationAlgorithmFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            // The property holds the enum value itself, so a cast is enough.
            return (ColorQuantizationAlgorithm)options.GetProperty<StaticListChoiceProperty>(SavePropertyNames.QuantizationAlgorithm).Value!;
        }

        /// <summary>
        /// A pixel that is not fully transparent counts as opaque at the depths without alpha.
        /// </summary>
        protected override byte GetAlphaThresholdFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            return 0;
        }

        protected override int GetDitherLevelFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            return options.GetProperty<Int32Property>(SavePropertyNames.DitherLevel).Value;
        }

        protected override bool GetConvertToSrgbFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            // False: the base saver keeps the document's colours and does not convert them to
            // sRGB.
            return false;
        }

        protected override void OnFinalSave(
            Stream output,
            IBitmapSource<ColorBgra32> input,
            Resolution inputResolution,
            IReadOnlyFileTypeDocumentMetadata inputMetadata,
            PropertyBasedFileTypeSaveOptions options,
            SavableBitDepths bitDepth,
            PaletteTable? paletteTable,
            int ditherLevel,
            ProgressEventHandler progressCallback)
        {
            // By this point the depth is a SavableBitDepths value, not a UI choice. The version 5
            // header, which carries alpha, is turned on only for 32-bit BGRA and left off for
            // every other depth.
            Dictionary<PropertyBagKey, object> encoderOptions = new()
            {
                [BmpEncoderOptions.EnableV5Header32bppBGRA] = bitDepth == SavableBitDepths.Bgra32
            };

            // Writes the pixels, the resolution as DPI, and the document's EXIF, IPTC, XMP and
            // custom metadata. BmpMetadataTranscoder adapts the metadata to the BMP container, and
            // progress is reported through progressCallback.
            WicHelpers.Save(
                input,
                inputResolution.ToDpi(),
                inputMetadata.Exif.Items,
                inputMetadata.Iptc.Items,
                inputMetadata.Xmp.XmpPacket,
                inputMetadata.Custom.Items,
                output,
                ContainerFormats.Bmp,
                VendorIDs.Microsoft,
                new BmpMetadataTranscoder(),
                encoderOptions,
                bitDepth,
                paletteTable,
                ditherLevel,
                progressCallback,
                this);
        }

        /// <summary>
        /// Member names double as property names in the saved option collection.
        /// </summary>
        private enum SavePropertyNames
        {
            BitDepth,
            QuantizationAlgorithm,
            DitherLevel
        }

        private enum BmpBitDepthUIChoices
        {
            /// <summary>
            /// AutoDetect is the default choice; Bpp8, Bpp4 and Bpp1 are the indexed depths named
            /// in the rules.
            /// </summary>
            AutoDetect,
            Bpp32,
            Bpp24,
            Bpp8,
            Bpp4,
            Bpp1
        }
    }
}
