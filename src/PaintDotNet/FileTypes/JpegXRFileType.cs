/*
 * Supports JPEG XR through the Windows Imaging Component's Microsoft codec and probes once per
 * process whether a decoder and an encoder are installed. Loading hands the stream straight to
 * WIC. Saving defines a quality property and a bit depth property with a dropdown UI. It fixes the
 * color conversion, alpha threshold, dithering and quantization settings rather than reading them
 * from the options. OnFinalSave then writes the already prepared image, its DPI and its metadata
 * through WIC, with the quality as an encoder option.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using System.Xml.XPath;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.Effects.Data;
using PaintDotNet.FileTypes.Classic;
using PaintDotNet.FileTypes.JpegXL;
using PaintDotNet.Framework;
using PaintDotNet.Framework.Resources;
using PaintDotNet.Framework.Resources.ZipResources;
using PaintDotNet.Fundamentals;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.JpegXL;
using PaintDotNet.ManagedCodecs;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using static PaintDotNet.Diagnostics.Systrace;
using PaintDotNet.SystrackEvents;
using PaintDotNet.UI;
using PaintDotNet.Windows;
#nullable enable

namespace PaintDotNet.FileTypes
{
    internal sealed partial class JpegXRFileType
        : InternalPropertyBasedFileType<JpegXRFileType>, IJpegXRFileType
    {
        // Item1: Decoder available
        // Item2: Encoder available
        private static (bool, bool) IsComponentAvailable { get; } = GetIsComponentAvailable();

        /// <summary>
        /// Reads the cached probe result, so the answer stays the same for the life of the process.
        /// </summary>
        public static bool IsDecoderAvailable => IsComponentAvailable.Item1;

        public static bool IsEncoderAvailable => IsComponentAvailable.Item2;

        /// <summary>
        /// Treats creating a codec info object without an exception as proof that the component
        /// exists, and disposes that object at once. The decoder and encoder are probed separately,
        /// so one can be reported available without the other. The filtered catch comes first and
        /// rethrows critical exceptions other than out-of-memory; any other exception means the
        /// component is unavailable.
        /// </summary>
        private static (bool, bool) GetIsComponentAvailable()
        {
            bool isDecoderAvailable;

            try
            {
                using var decoderInfo = ImagingFactory.Instance.CreateDecoderInfo(
                    ContainerFormats.JpegXR,
                    VendorIDs.Microsoft);

                isDecoderAvailable = true;
            }
            catch (Exception ex) when (ex.IsCriticalNonOomException())
            {
                throw;
            }
            catch (Exception)
            {
                isDecoderAvailable = false;
            }

            bool isEncoderAvailable;

            try
            {
                using var encoderInfo = ImagingFactory.Instance.CreateEncoderInfo(
                    ContainerFormats.JpegXR,
                    VendorIDs.Microsoft);

                isEncoderAvailable = true;
            }
            catch (Exception ex) when (ex.IsCriticalNonOomException())
            {
                throw;
            }
            catch (Exception)
            {
                isEncoderAvailable = false;
            }

            return (isDecoderAvailable, isEncoderAvailable);
        }

        protected override LoaderBase OnCreatePropertyBasedLoader2()
        {
            return new Loader(this);
        }

        protected override SaverBase OnCreateSaverT3()
        {
            return new Saver(this);
        }

        private sealed class Loader : LoaderBase
        {
            public Loader(JpegXRFileType fileType)
                : base(fileType)
            {
            }

            /// <summary>
            /// Uses the same WIC load path as JPEG, with no container format forced.
            /// </summary>
            protected override IFileTypeDocument OnLoad(IPropertyBasedFileTypeLoadContext context)
            {
                IFileTypeDocumentFactory factory = context.Factory;
                Stream input = context.Input;

                return WicHelpers.Load(factory, input, forcedContainerFormat: null, VendorIDs.Microsoft, context.MetadataForSaveOptions);
            }
        }

        private sealed class Saver : SaverBase
        {
            public Saver(JpegXRFileType fileType)
                : base(fileType)
            {
            }

            /// <summary>
            /// Quality defaults to 90 within 0 to 100. Bit depth defaults to AutoDetect; its values
            /// are marked unlocalized, and their display names are set in OnCreateSaveOptionsUI.
            /// </summary>
            protected override PropertyCollection OnCreateDefaultSaveProperties()
            {
                var propertyList = new List<Property>
                {
                    new Int32Property(
                        name: PropertyNames.Quality,
                        defaultValue: 90,
                        minValue: 0,
                        maxValue: 100),

                    StaticListChoiceProperty.CreateForEnum<BitDepthUIChoices>(
                        name: PropertyNames.BitDepth,
                        defaultChoice: BitDepthUIChoices.AutoDetect,
                        valuesAreLocalized: false)
                };

                return new PropertyCollection(propertyList);
            }

            /// <summary>
            /// Reuses the JPEG quality label and the PNG bit depth labels rather than strings
            /// specific to JPEG XR, and shows the bit depth as a dropdown with one display name for
            /// each of its three choices.
            /// </summary>
            protected override ControlInfo OnCreateSaveOptionsUI(PropertyCollection props)
            {
                ControlInfo configUI = CreateDefaultSaveOptionsUI(props);
                configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("JpegFileType.ConfigUI.Quality.DisplayName"));
                configUI.SetPropertyControlValue(PropertyNames.BitDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.DisplayName"));

                PropertyControlInfo bitDepthControlInfo = configUI.FindControlForPropertyName(PropertyNames.BitDepth);

                configUI.SetPropertyControlType(PropertyNames.BitDepth, PropertyControlType.DropDown);

                bitDepthControlInfo.SetValueDisplayName(BitDepthUIChoices.AutoDetect, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.AutoDetect.DisplayName"));
                bitDepthControlInfo.SetValueDisplayName(BitDepthUIChoices.Bpp32, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp32.DisplayName"));
                bitDepthControlInfo.SetValueDisplayName(BitDepthUIChoices.Bpp24, PdnResources.GetString("PngFileType.ConfigUI.BitDepth.Bpp24.DisplayName"));

                return configUI;
            }

            /// <summary>
            /// These four overrides return fixed values whatever the options hold: no sRGB
            /// conversion, alpha threshold 0, dither level 7 and WIC adaptive quantization.
            /// </summary>
            protected override bool GetConvertToSrgbFromOptions(PropertyBasedFileTypeSaveOptions options) => false;

            protected override byte GetAlphaThresholdFromOptions(PropertyBasedFileTypeSaveOptions options) => 0;

            protected override int GetDitherLevelFromOptions(PropertyBasedFileTypeSaveOptions options) => 7;

            protected override ColorQuantizationAlgorithm GetQuantizationAlgorithmFromOptions(PropertyBasedFileTypeSaveOptions options) => ColorQuantizationAlgorithm.WicAdaptive;

            /// <summary>
            /// Receives the image, bit depth and palette already chosen by the base; here only the
            /// quality is read from the options. The quality becomes a 0.0–1.0 encoder value
            /// without clamping, so it relies on the property's 0–100 range to stay in bounds; the
            /// default of 90 becomes 0.9.
            /// </summary>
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
                var quality = options.GetProperty<Int32Property>(PropertyNames.Quality).Value;

                var encoderOptions = new Dictionary<PropertyBagKey, object>
                {
                    [JpegXREncoderOptions.ImageQuality] = quality / 100f
                };

                // Writes into a JPEG XR container with the Microsoft encoder, converting metadata
                // through JpegXRMetadataTranscoder and passing on the bit depth and palette that
                // came from the base.
                WicHelpers.Save(
                    input: input,
                    inputResolution: inputResolution.ToDpi(),
                    inputMetadata.Exif.Items,
                    inputMetadata.Iptc.Items,
                    inputMetadata.Xmp.XmpPacket,
                    inputMetadata.Custom.Items,
                    output,
                    ContainerFormats.JpegXR,
                    VendorIDs.Microsoft,
                    new JpegXRMetadataTranscoder(),
                    encoderOptions,
                    bitDepth,
                    paletteTable,
                    ditherLevelForIndexed: 0,
                    progressCallback,
                    this);
            }

            /// <summary>
            /// The three choices for the bit depth dropdown, each labelled in
            /// OnCreateSaveOptionsUI.
            /// </summary>
            private enum BitDepthUIChoices
            {
                AutoDetect,
                Bpp32,
                Bpp24
            }

            /// <summary>
            /// Keys for the two save properties, used to create them and to look them up in
            /// OnCreateSaveOptionsUI and OnFinalSave.
            /// </summary>
            private enum PropertyNames
            {
                Quality,
                BitDepth
            }
        }
    }
}
