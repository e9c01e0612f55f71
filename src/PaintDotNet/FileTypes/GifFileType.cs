/*
 * Registers GIF as a property-based file type. Loading goes to the shared WIC loader for the GIF
 * container, and saving goes through the nested Saver. The Saver declares three save properties
 * and labels them for the options UI. It reads them back through its Get…FromOptions overrides,
 * which limit the output to the two 8-bit indexed depths and skip sRGB conversion. OnFinalSave
 * then receives the chosen bit depth, palette and dither level. It passes them, with the image's
 * resolution and metadata, to WicHelpers.Save.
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
/// GIF through the Windows Imaging Component codec, as TIFF is: always 8-bit indexed, with a
/// transparent entry for the pixels whose alpha is below the threshold (when the image has any);
/// the palette comes from the quantization algorithm and the dither level. An animated GIF loads
/// as its first frame.
/// </summary>
internal sealed class GifFileType
    : InternalPropertyBasedFileType<GifFileType>,
      IGifFileType
{
    /// <summary>
    /// The extension lists are not written out here; they come from the installed WIC codec for the
    /// GIF container of the Microsoft vendor. IsSavingConfigurable is set because the Saver offers
    /// options. ToFrozen fixes this shared static instance.
    /// </summary>
    private static readonly FileTypeOptions options = (FileTypeOptions.Create() with
    {
        LoadExtensions = WicHelpers.GetLoadExtensions(ContainerFormats.Gif, VendorIDs.Microsoft),
        SaveExtensions = WicHelpers.GetSaveExtensions(ContainerFormats.Gif, VendorIDs.Microsoft),
        IsSavingConfigurable = true
    }).ToFrozen();

    public GifFileType(IFileTypeHost host)
        : base(host, "GIF", options)
    {
    }

    protected override LoaderBase OnCreatePropertyBasedLoader2()
    {
        // Loading needs no GIF-specific code: the common WIC loader decodes the GIF container.
        return new WicLoader(this, ContainerFormats.Gif);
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
        public Saver(GifFileType fileType)
            : base(fileType)
        {
        }

        protected override PropertyCollection OnCreateDefaultSaveProperties()
        {
            // Defaults: octree quantization, dither level 7 (0 to 8), alpha threshold 128.
            List<Property> props = [
                StaticListChoiceProperty.CreateForEnum(SavePropertyNames.QuantizationAlgorithm, ColorQuantizationAlgorithm.Octree),
                new Int32Property(SavePropertyNames.DitherLevel, 7, 0, 8),
                new Int32Property(SavePropertyNames.AlphaThreshold, 128, 0, 255)
                ];

            return new PropertyCollection(props);
        }

        /// <summary>
        /// Starts from the default controls for the three properties and only swaps in localized
        /// display names, plus a description for the threshold. Every string is looked up by its
        /// resource key in PdnResources.
        /// </summary>
        protected override ControlInfo OnCreateSaveOptionsUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultSaveOptionsUI(props);

            configUI.SetPropertyControlValue(SavePropertyNames.QuantizationAlgorithm, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("GifFileType.ConfigUI.QuantizationAlgorithm.DisplayName"));
            // Only MedianCut and Octree receive localized value names on the quantization choice
            // control.
            PropertyControlInfo qPCI = configUI.FindControlForPropertyName(SavePropertyNames.QuantizationAlgorithm);
            qPCI.SetValueDisplayName(ColorQuantizationAlgorithm.MedianCut, PdnResources.GetString("QuantizationAlgorithm.MedianCut"));
            qPCI.SetValueDisplayName(ColorQuantizationAlgorithm.Octree, PdnResources.GetString("QuantizationAlgorithm.Octree"));

            configUI.SetPropertyControlValue(SavePropertyNames.DitherLevel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("GifFileType.ConfigUI.DitherLevel.DisplayName"));
            configUI.SetPropertyControlValue(SavePropertyNames.AlphaThreshold, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("GifFileType.ConfigUI.Threshold.DisplayName"));
            configUI.SetPropertyControlValue(SavePropertyNames.AlphaThreshold, ControlInfoPropertyNames.Description, PdnResources.GetString("GifFileType.ConfigUI.Threshold.Description"));

            return configUI;
        }

        /// <summary>
        /// Only the 8-bit palette, with a transparent entry where the image needs one.
        /// </summary>
        protected override IReadOnlySet<SavableBitDepths> GetAllowedBitDepthsFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            // Builds a new set on every call, so no caller shares or changes a stored instance.
            return new HashSet<SavableBitDepths> { SavableBitDepths.Indexed8, SavableBitDepths.Indexed8Alpha1 };
        }

        protected override ColorQuantizationAlgorithm GetQuantizationAlgorithmFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            // The choice property's Value is the boxed enum member, unboxed here. Value is typed
            // as nullable, hence the '!'.
            return (ColorQuantizationAlgorithm)options.GetProperty<StaticListChoiceProperty>(SavePropertyNames.QuantizationAlgorithm).Value!;
        }

        protected override byte GetAlphaThresholdFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            // The property's range of 0 to 255 makes the narrowing to byte exact; for example the
            // default 128 stays 128.
            return (byte)options.GetProperty<Int32Property>(SavePropertyNames.AlphaThreshold).Value;
        }

        protected override int GetDitherLevelFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            // The property keeps this between 0 and 8.
            return options.GetProperty<Int32Property>(SavePropertyNames.DitherLevel).Value;
        }

        protected override bool GetConvertToSrgbFromOptions(PropertyBasedFileTypeSaveOptions options)
        {
            // Always false: the GIF is written without converting its colors to sRGB.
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
            // Resolution goes over as DPI, and the EXIF, IPTC, XMP and custom metadata go over as
            // they are. A new GifMetadataTranscoder handles the GIF-specific metadata. The bit
            // depth, palette and dither level are passed on exactly as received.
            WicHelpers.Save(
                input,
                inputResolution.ToDpi(),
                inputMetadata.Exif.Items,
                inputMetadata.Iptc.Items,
                inputMetadata.Xmp.XmpPacket,
                inputMetadata.Custom.Items,
                output,
                ContainerFormats.Gif,
                VendorIDs.Microsoft,
                new GifMetadataTranscoder(),
                null,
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
            QuantizationAlgorithm,
            DitherLevel,
            AlphaThreshold
        }
    }
}
