/*
 * Registers PNG as a property-based file type whose loading and saving both go through the Windows
 * Imaging Component codec. The type hands out a Loader, a Saver or a classic adapter. SaveOptions
 * is a typed view over the PropertyCollection that Saver builds in OnCreateDefaultSaveProperties,
 * and every property is keyed by a SavePropertyNames member. The base saver reads the alpha
 * threshold, dither level and quantization choice through the Get…FromOptions overrides and
 * settles the bit depth and palette. It then calls OnFinalSave, which passes the pixels,
 * resolution, metadata and interlace flag to WicHelpers.Save.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes.Classic;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Png;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.FileTypes;

/// <summary>
/// PNG through the Windows Imaging Component codec, as TIFF is: the saver works out the bit depth
/// (and for the indexed depths the palette) from the options and the image, and the metadata is
/// carried by PngMetadataTranscoder. It can also hand out a classic FileType adapter.
/// </summary>
internal sealed class PngFileType
    : InternalPropertyBasedFileType<PngFileType, PngFileType.SaveOptions>,
      IPngFileType,
      IFileTypeModernToClassicAdapterFactory
{
    /// <summary>
    /// The extension lists come from the imaging codec of PNG, so they can differ between
    /// machines; built once and frozen.
    /// </summary>
    private static readonly FileTypeOptions options = (FileTypeOptions.Create() with
    {
        LoadExtensions = WicHelpers.GetLoadExtensions(ContainerFormats.Png, VendorIDs.Microsoft),
        SaveExtensions = WicHelpers.GetSaveExtensions(ContainerFormats.Png, VendorIDs.Microsoft),
        IsSavingConfigurable = true
    }).ToFrozen();

    /// <summary>
    /// "PNG" is the name handed to the base, and the frozen static options are shared by every
    /// instance.
    /// </summary>
    public PngFileType(IFileTypeHost host)
        : base(host, "PNG", options)
    {
    }

    /// <summary>
    /// Factory hook of the base class; each call builds a fresh WIC loader bound to this file type.
    /// </summary>
    protected override LoaderBase OnCreatePropertyBasedLoader2()
    {
        return new Loader(this);
    }

    /// <summary>
    /// Factory hook of the base class; each call builds a fresh saver, whose defaults come from
    /// OnCreateDefaultSaveProperties.
    /// </summary>
    protected override SaverBase OnCreateSaverT3()
    {
        return new Saver(this);
    }

    /// <summary>
    /// The saver, typed so that its default options are PNG's own.
    /// </summary>
    internal new PropertyBasedFileTypeSaver<SaveOptions> CreateSaver()
    {
        // Throws once this file type is disposed, so no saver is made for a dead host.
        VerifyNotDisposed();
        return new Saver(this);
    }

    IPngFileTypeLoader IPngFileType.CreateLoader()
    {
        // Loader implements IPngFileTypeLoader, so the base loader can be handed out under the PNG
        // interface. The reference passes to the caller.
        return base.CreateLoader().CastOrTransferRef<IPngFileTypeLoader>();
    }

    IPngFileTypeSaver IPngFileType.CreateSaver()
    {
        // Saver implements IPngFileTypeSaver, so the base saver is handed out as that interface,
        // and the caller owns the returned reference.
        return base.CreateSaver().CastOrTransferRef<IPngFileTypeSaver>();
    }

    PaintDotNet.FileType IFileTypeModernToClassicAdapterFactory.CreateModernToClassicAdapter()
    {
        // Lets code that expects the classic FileType API use this file type through an adapter
        // that wraps it.
        return new PngFileTypeModernToClassicAdapter(this);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    /// <summary>
    /// Member names double as the save properties' names.
    /// </summary>
    private enum SavePropertyNames
    {
        /// <summary>
        /// GetProperty in SaveOptions and the rules and UI setup in Saver all look properties up by
        /// these members. Each one therefore needs a matching entry in
        /// OnCreateDefaultSaveProperties, or the lookup has nothing to find.
        /// </summary>
        BitDepth,
        QuantizationAlgorithm,
        DitherLevel,
        AlphaThreshold,
        Interlaced
    }

    private sealed class Loader
        : WicLoader,
          IPngFileTypeLoader
    {
        /// <summary>
        /// Everything but the container format is left to WicLoader, which reads PNG through the
        /// imaging codec.
        /// </summary>
        public Loader(PngFileType fileType)
            : base(fileType, ContainerFormats.Png)
        {
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    internal sealed class SaveOptions
        : PropertyBasedFileTypeSaveOptions,
          IPngFileTypeSaveOptions,
          ICustomPropertyBasedFileTypeSaveOptions<SaveOptions>
    {
        /// <summary>
        /// Builds options straight from a property collection, which lets the generic base create
        /// the PNG options type without knowing it.
        /// </summary>
        public static SaveOptions Create(PropertyCollection properties) => new(properties);

        public SaveOptions(PropertyCollection properties)
            : base(properties)
        {
        }

        /// <summary>
        /// Used only by CloneT; the base copy constructor carries the property values over.
        /// </summary>
        private SaveOptions(SaveOptions copyMe)
            : base(copyMe)
        {
        }

        /// <summary>
        /// The bit depth choice.
        /// </summary>
        public PngBitDepth PixelFormat
        {
            // The choice property holds the enum value boxed, so the cast unboxes it. The property
            // is always created with a value, so the null-forgiving operator holds.
            get => (PngBitDepth)GetProperty<StaticListChoiceProperty>(SavePropertyNames.BitDepth).Value!;
            set => GetProperty<StaticListChoiceProperty>(SavePropertyNames.BitDepth).Value = value;
        }

        public PngQuantizationAlgorithm QuantizationAlgorithm
        {
            // Read and unboxed the same way as PixelFormat. The default is Octree.
            get => (PngQuantizationAlgorithm)GetProperty<StaticListChoiceProperty>(SavePropertyNames.QuantizationAlgorithm).Value!;
            set => GetProperty<StaticListChoiceProperty>(SavePropertyNames.QuantizationAlgorithm).Value = value;
        }

        public int DitherLevel
        {
            // Kept in 0 to 8 by the property's own range.
            get => GetProperty<Int32Property>(SavePropertyNames.DitherLevel).Value;
            set => GetProperty<Int32Property>(SavePropertyNames.DitherLevel).Value = value;
        }

        public byte AlphaThreshold
        {
            // The property's range of 0 to 255 makes the byte cast lossless; 128, the default,
            // fits as is.
            get => (byte)GetProperty<Int32Property>(SavePropertyNames.AlphaThreshold).Value;
            set => GetProperty<Int32Property>(SavePropertyNames.AlphaThreshold).Value = value;
        }

        public bool Interlaced
        {
            get => GetProperty<BooleanProperty>(SavePropertyNames.Interlaced).Value;
            set => GetProperty<BooleanProperty>(SavePropertyNames.Interlaced).Value = value;
        }

        public SaveOptions CloneT()
        {
            // Goes through the copy constructor, so the clone has its own property values and
            // changes to it leave this instance untouched.
            return new SaveOptions(this);
        }

        private protected override SaveOptions OnClone2()
        {
            // Routes the base class's cloning to CloneT, so a clone is still a PNG SaveOptions.
            return CloneT();
        }
    }

    private sealed class Saver
        : SaverBase,
          IPngFileTypeSaver
    {
        public Saver(PngFileType fileType)
            : base(fileType)
        {
        }

        /// <summary>
        /// Each call returns a new collection, so callers never share one set of defaults.
        /// </summary>
        protected override PropertyCollection OnCreateDefaultSaveProperties()
        {
            // Defaults: auto-detected bit depth, octree quantization, dither level 7 (0 to 8),
            // alpha threshold 128 (0 to 255), not interlaced.
            List<Property> props = [
                StaticListChoiceProperty.CreateForEnum(SavePropertyNames.BitDepth, PngBitDepth.AutoDetect),
                StaticListChoiceProperty.CreateForEnum(SavePropertyNames.QuantizationAlgorithm, PngQuantizationAlgorithm.Octree),
                new Int32Property(SavePropertyNames.DitherLevel, 7, 0, 8),
                new Int32Property(SavePropertyNames.AlphaThreshold, 128, 0, 255),
                new BooleanProperty(SavePropertyNames.Interlaced, false)
                ];

            // The quantization, dither and threshold apply only to the indexed depths.
            object[] indexedChoices = [PngBitDepth.Bpp8, PngBitDepth.Bpp4, PngBitDepth.Bpp2, PngBitDepth.Bpp1];
            // With inverse set, each target is read-only unless BitDepth is one of the indexed
            // choices. For example, Bpp24 and AutoDetect lock quantization, dither and threshold,
            // while Bpp4 unlocks all three.
            List<PropertyCollectionRule> propertyRules = [
                new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(SavePropertyNames.QuantizationAlgorithm, SavePropertyNames.BitDepth, indexedChoices, inverse: true),
                new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(SavePropertyNames.DitherLevel, SavePropertyNames.BitDepth, indexedChoices, inverse: true),
                new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(SavePropertyNames.AlphaThreshold, SavePropertyNames.BitDepth, indexedChoices, inverse: true)
                ];

            // Passing the rules with the properties lets the collection re-evaluate read-only
            // states whenever BitDepth changes.
            return new PropertyCollection(props, propertyRules);
        }

        protected override ControlInfo OnCreateSaveOptionsUI(PropertyCollection props)
        {
            // Starts from the generated controls and only relabels them, so a property with no
            // override keeps its default control.
            ControlInfo configUI = CreateDefaultSaveOptionsUI(props);

            configUI.SetPropertyControlValue(SavePropertyNames.BitDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.DisplayName"));
            // Only the listed enum values get friendly names here; any other PngBitDepth member
            // would show its raw name.
            PropertyControlInfo bitDepthPCI = configUI.FindControlForPropertyName(SavePropertyNames.BitDepth);
            bitDepthPCI.SetValueDisplayName(PngBitDepth.AutoDetect, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.AutoDetect.DisplayName"));
            bitDepthPCI.SetValueDisplayName(PngBitDepth.Bpp32, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp32.DisplayName"));
            bitDepthPCI.SetValueDisplayName(PngBitDepth.Bpp24, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp24.DisplayName"));
            bitDepthPCI.SetValueDisplayName(PngBitDepth.Bpp8, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp8.DisplayName"));
            bitDepthPCI.SetValueDisplayName(PngBitDepth.Bpp4, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp4.DisplayName"));
            bitDepthPCI.SetValueDisplayName(PngBitDepth.Bpp2, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp2.DisplayName"));
            bitDepthPCI.SetValueDisplayName(PngBitDepth.Bpp1, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp1.DisplayName"));
            // A drop-down is used for the bit depth choice, instead of the default control.
            configUI.SetPropertyControlType(SavePropertyNames.BitDepth, PropertyControlType.DropDown);

            configUI.SetPropertyControlValue(SavePropertyNames.QuantizationAlgorithm, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.QuantizationAlgorithm.DisplayName"));
            PropertyControlInfo qPCI = configUI.FindControlForPropertyName(SavePropertyNames.QuantizationAlgorithm);
            // These labels come from generic resource keys, shared with other file types, rather
            // than PNG-specific ones.
            qPCI.SetValueDisplayName(PngQuantizationAlgorithm.MedianCut, PdnResources.GetString("QuantizationAlgorithm.MedianCut"));
            qPCI.SetValueDisplayName(PngQuantizationAlgorithm.Octree, PdnResources.GetString("QuantizationAlgorithm.Octree"));

            configUI.SetPropertyControlValue(SavePropertyNames.DitherLevel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.DitherLevel.DisplayName"));
            configUI.SetPropertyControlValue(SavePropertyNames.AlphaThreshold, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.Threshold.DisplayName"));
            configUI.SetPropertyControlValue(SavePropertyNames.AlphaThreshold, ControlInfoPropertyNames.Description, PdnResources.GetString("PngFileType.ConfigUI.Threshold.Description"));
            // The interlace checkbox carries its text in the description, so its label is left
            // empty.
            configUI.SetPropertyControlValue(SavePropertyNames.Interlaced, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(SavePropertyNames.Interlaced, ControlInfoPropertyNames.Description, PdnResources.GetString("PngFileType.ConfigUI.Interlaced.Description"));

            return configUI;
        }

        IPngFileTypeSaveOptions IPngFileTypeSaver.CreateDefaultSaveOptions()
        {
            // Returns the base's defaults under the PNG options interface.
            return CreateDefaultSaveOptions();
        }

        public void Save(
            Stream output,
            IReadOnlyFileTypeDocument document,
            IPngFileTypeSaveOptions options,
            ProgressEventHandler? progressCallback = null)
        {
            // Hands the interface-typed options to the base Save, which drives the pipeline that
            // ends in OnFinalSave.
            base.Save(output, document, options, progressCallback);
        }

        protected override bool GetConvertToSrgbFromOptions(SaveOptions options)
        {
            // PNG output never converts colors to sRGB, whatever the options hold.
            return false;
        }

        protected override byte GetAlphaThresholdFromOptions(SaveOptions options)
        {
            // Feeds the base saver's reduction to indexed color; the threshold only matters when a
            // depth from 8 down to 1 is chosen.
            return options.AlphaThreshold;
        }

        protected override int GetDitherLevelFromOptions(SaveOptions options)
        {
            // Passed through as 0 to 8, the same range the property enforces.
            return options.DitherLevel;
        }

        protected override ColorQuantizationAlgorithm GetQuantizationAlgorithmFromOptions(SaveOptions options)
        {
            // A numeric cast between two enums, so the matching members of
            // PngQuantizationAlgorithm and ColorQuantizationAlgorithm must share underlying
            // values.
            return (ColorQuantizationAlgorithm)options.QuantizationAlgorithm;
        }

        protected override void OnFinalSave(
            Stream output,
            IBitmapSource<ColorBgra32> input,
            Resolution inputResolution,
            IReadOnlyFileTypeDocumentMetadata inputMetadata,
            SaveOptions options,
            SavableBitDepths bitDepth,
            PaletteTable? paletteTable,
            int ditherLevel,
            ProgressEventHandler progressCallback)
        {
            // The interlace flag is the only PNG encoder option set. The bit depth and palette
            // travel as separate arguments.
            Dictionary<PropertyBagKey, object> encoderOptions = new()
            {
                [PngEncoderOptions.InterlaceOption] = options.Interlaced
            };

            // Passes resolution as DPI and hands over all four metadata stores.
            // PngMetadataTranscoder maps them into PNG's metadata, the chosen bit depth and
            // palette go to the encoder, and this saver is passed as the last argument.
            WicHelpers.Save(
                input,
                inputResolution.ToDpi(),
                inputMetadata.Exif.Items,
                inputMetadata.Iptc.Items,
                inputMetadata.Xmp.XmpPacket,
                inputMetadata.Custom.Items,
                output,
                ContainerFormats.Png,
                VendorIDs.Microsoft,
                new PngMetadataTranscoder(),
                encoderOptions,
                bitDepth,
                paletteTable,
                ditherLevel,
                progressCallback,
                this);
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
