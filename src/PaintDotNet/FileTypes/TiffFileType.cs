/*
 * Plugs TIFF into the property-based file type framework. Loading passes the input stream straight
 * to WicHelpers.Load. Saving goes through Saver, which defines three options (bit depth,
 * quantization algorithm and dither level) and ties the last two to the chosen bit depth. The
 * Get...FromOptions overrides read values back out of the saved options. OnFinalSave passes the
 * image, its DPI, its EXIF, IPTC, XMP and custom metadata and the TIFF container format to
 * WicHelpers.Save. Property names and bit-depth choices are the private enums at the end of Saver,
 * so the collection, the rules, the UI and the option reads must all use the same enum values.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.IndirectUI;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.FileTypes
{
    internal sealed partial class TiffFileType
        : InternalPropertyBasedFileType<TiffFileType>,
        ITiffFileType
    {
        protected override LoaderBase OnCreatePropertyBasedLoader2()
        {
            return new Loader(this);
        }

        protected override SaverBase OnCreateSaverT3()
        {
            return new Saver(this);
        }

        private sealed class Loader
            : LoaderBase
        {
            public Loader(TiffFileType fileType)
                : base(fileType)
            {
            }

            /// <summary>
            /// Hands loading entirely to WicHelpers.Load, with a null ContainerFormat? rather than
            /// ContainerFormats.Tiff, the Microsoft vendor ID and the context's
            /// MetadataForSaveOptions. The document it returns, or any exception it throws, reaches
            /// the caller unchanged.
            /// </summary>
            protected override IFileTypeDocument OnLoad(
                IPropertyBasedFileTypeLoadContext context
                )
            {
                IFileTypeDocument result = WicHelpers.Load(
                    context.Factory,
                    context.Input,
                    default(ContainerFormat?),
                    VendorIDs.Microsoft, 
                    context.MetadataForSaveOptions
                    );
                return result;
            }
        }

        private sealed class Saver
            : SaverBase
        {
            public Saver(TiffFileType fileType)
                : base(fileType)
            {
            }

            /// <summary>
            /// BitDepth defaults to AutoDetect and QuantizationAlgorithm to Octree; DitherLevel is
            /// an integer declared with the range 0 to 8 and starts at 7.
            /// </summary>
            protected override PropertyCollection OnCreateDefaultSaveProperties()
            {
                List<Property> props = [
                    StaticListChoiceProperty.CreateForEnum(
                        SavePropertyNames.BitDepth,
                        TiffBitDepthUIChoices.AutoDetect
                        ),

                    StaticListChoiceProperty.CreateForEnum(
                        SavePropertyNames.QuantizationAlgorithm,
                        ColorQuantizationAlgorithm.Octree
                        ),

                    new Int32Property(
                        SavePropertyNames.DitherLevel,
                        7,
                        0,     // min
                        8      // max
                        )
                    ];

                // Both rules watch BitDepth and list Bpp8, Bpp4 and Bpp1 with inverse: true,
                // binding the read-only state of QuantizationAlgorithm and DitherLevel to whether
                // one of those three depths is selected. A new low depth added to
                // TiffBitDepthUIChoices has to be added to both lists to behave the same way.
                List<PropertyCollectionRule> propertyRules = [
                    new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(
                        SavePropertyNames.QuantizationAlgorithm,
                        SavePropertyNames.BitDepth,
                        [
                            TiffBitDepthUIChoices.Bpp8,
                            TiffBitDepthUIChoices.Bpp4,
                            TiffBitDepthUIChoices.Bpp1
                            ],
                        inverse: true
                        ),

                    new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(
                        SavePropertyNames.DitherLevel,
                        SavePropertyNames.BitDepth,
                        [
                            TiffBitDepthUIChoices.Bpp8,
                            TiffBitDepthUIChoices.Bpp4,
                            TiffBitDepthUIChoices.Bpp1
                            ],
                        inverse: true
                        )
                    ];

                return new PropertyCollection(props, propertyRules);
            }

            /// <summary>
            /// Starts from the default UI built for these properties, then swaps in localized
            /// resource strings for property and value display names and shows BitDepth as a
            /// drop-down.
            /// </summary>
            protected override ControlInfo OnCreateSaveOptionsUI(PropertyCollection props)
            {
                ControlInfo configUI = PropertyBasedFileTypeSaver.CreateDefaultSaveOptionsUI(props);

                configUI.SetPropertyControlValue(SavePropertyNames.BitDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.DisplayName"));
                // Every TiffBitDepthUIChoices member gets a display name below, so a new member
                // needs its own line here.
                PropertyControlInfo bitDepthPCI = configUI.FindControlForPropertyName(SavePropertyNames.BitDepth);
                bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.AutoDetect, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.AutoDetect.DisplayName"));
                bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp32, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp32.DisplayName"));
                bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp24, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp24.DisplayName"));
                bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp8, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp8.DisplayName"));
                bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp4, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp4.DisplayName"));
                bitDepthPCI.SetValueDisplayName(TiffBitDepthUIChoices.Bpp1, PdnResources.GetString("TiffFileType.ConfigUI.BitDepth.Bpp1.DisplayName"));
                configUI.SetPropertyControlType(SavePropertyNames.BitDepth, PropertyControlType.DropDown);

                configUI.SetPropertyControlValue(SavePropertyNames.QuantizationAlgorithm, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TiffFileType.ConfigUI.QuantizationAlgorithm.DisplayName"));
                // Only the MedianCut and Octree values get display names here.
                PropertyControlInfo qPCI = configUI.FindControlForPropertyName(SavePropertyNames.QuantizationAlgorithm).NotNull("configUI.FindControlForPropertyName(SavePropertyNames.QuantizationAlgorithm)");
                qPCI.SetValueDisplayName(ColorQuantizationAlgorithm.MedianCut, PdnResources.GetString("QuantizationAlgorithm.MedianCut"));
                qPCI.SetValueDisplayName(ColorQuantizationAlgorithm.Octree, PdnResources.GetString("QuantizationAlgorithm.Octree"));

                configUI.SetPropertyControlValue(SavePropertyNames.DitherLevel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TiffFileType.ConfigUI.DitherLevel.DisplayName"));

                return configUI;
            }

            /// <summary>
            /// The stored Value is the boxed enum chosen in the drop-down, so the cast unboxes it;
            /// a value of any other type would throw InvalidCastException.
            /// </summary>
            protected override ColorQuantizationAlgorithm GetQuantizationAlgorithmFromOptions(PropertyBasedFileTypeSaveOptions options)
            {
                return (ColorQuantizationAlgorithm)(options.GetProperty<StaticListChoiceProperty>(SavePropertyNames.QuantizationAlgorithm).Value!);
            }

            /// <summary>
            /// TIFF has no alpha-threshold option, so 0 is returned whatever the options hold.
            /// </summary>
            protected override byte GetAlphaThresholdFromOptions(PropertyBasedFileTypeSaveOptions options)
            {
                return 0;
            }

            /// <summary>
            /// Read straight from the property, whose declared range is 0 to 8.
            /// </summary>
            protected override int GetDitherLevelFromOptions(PropertyBasedFileTypeSaveOptions options)
            {
                return options.GetProperty<Int32Property>(SavePropertyNames.DitherLevel).Value;
            }

            /// <summary>
            /// No conversion to sRGB is requested for TIFF, whatever the options hold.
            /// </summary>
            protected override bool GetConvertToSrgbFromOptions(
                PropertyBasedFileTypeSaveOptions options
                )
            {
                return false;
            }

            /// <summary>
            /// Forwards bitDepth, paletteTable and ditherLevel exactly as received, together with
            /// the metadata lists taken from inputMetadata. It creates a new TiffMetadataTranscoder
            /// for each save and passes this Saver as the last argument, after progressCallback.
            /// </summary>
            protected override void OnFinalSave(
                Stream output,
                IBitmapSource<ColorBgra32> input,
                Resolution inputResolution,
                IReadOnlyFileTypeDocumentMetadata inputMetadata,
                PropertyBasedFileTypeSaveOptions options,
                SavableBitDepths bitDepth,
                PaletteTable paletteTable,
                int ditherLevel,
                ProgressEventHandler progressCallback
                )
            {
                WicHelpers.Save(
                    input,
                    inputResolution.ToDpi(),
                    inputMetadata.Exif.Items,
                    inputMetadata.Iptc.Items,
                    inputMetadata.Xmp.XmpPacket,
                    inputMetadata.Custom.Items,
                    output,
                    ContainerFormats.Tiff,
                    vendorID: VendorIDs.Microsoft,
                    metadataTranscoder: new TiffMetadataTranscoder(),
                    null,
                    bitDepth,
                    paletteTable,
                    ditherLevel,
                    progressCallback,
                    this
                    );
            }

            /// <summary>
            /// Each member serves as a property name in the collection, the rules, the UI and the
            /// option reads, so a rename or removal has to reach all of them.
            /// </summary>
            private enum SavePropertyNames
            {
                BitDepth,
                QuantizationAlgorithm,
                DitherLevel
            }

            /// <summary>
            /// Values offered for BitDepth; Bpp8, Bpp4 and Bpp1 are the ones the rules in
            /// OnCreateDefaultSaveProperties single out.
            /// </summary>
            private enum TiffBitDepthUIChoices
            {
                AutoDetect,
                Bpp32,
                Bpp24,
                Bpp8,
                Bpp4,
                Bpp1
            }
        }
    }
}
