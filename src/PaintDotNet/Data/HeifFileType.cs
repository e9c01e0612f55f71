/*
 * Loads and saves HEIF images through WIC helpers, depending on whether a codec described by a
 * MicrosoftStoreCodecInfo is supported, present or installable. At construction the codec info
 * decides which load and save extensions are offered. It is then kept so that every load and save
 * can check whether the decoder or encoder is available. Saving flattens the document, prepares it
 * for 24-bit BGR output, and passes it with a single quality option to the WIC save helper. When a
 * codec is missing, both paths throw, or rethrow, an exception with a localized message that
 * includes the codec's install URL.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Windows.Foundation;
using Windows.Security.Cryptography.Certificates;

namespace PaintDotNet.Data
{
    internal abstract class HeifFileType
        : PropertyBasedFileType
    {
        /// <summary>
        /// Used by the availability checks in OnLoad and OnSaveT and for the install URL in error
        /// text.
        /// </summary>
        private readonly MicrosoftStoreCodecInfo codecInfo;

        public HeifFileType(
            string name,
            MicrosoftStoreCodecInfo codecInfo)
            : base(name, CreateFileTypeOptionsFromCodecInfo(codecInfo))
        {
            this.codecInfo = codecInfo;
        }

        /// <summary>
        /// An unsupported codec yields options with no extensions at all. A missing but installable
        /// codec still lists its extensions, so loading or saving reaches OnLoad or OnSaveT, which
        /// then throw with the install link.
        /// </summary>
        private static FileTypeOptions CreateFileTypeOptionsFromCodecInfo(MicrosoftStoreCodecInfo codecInfo)
        {
            FileTypeOptions opts = new FileTypeOptions();

            if (codecInfo.IsSupported)
            {
                if (codecInfo.IsDecoderAvailable || codecInfo.CanBeInstalled)
                {
                    opts.LoadExtensions = codecInfo.LoadExtensions;
                }

                if (codecInfo.IsEncoderAvailable || codecInfo.CanBeInstalled)
                {
                    opts.SaveExtensions = codecInfo.SaveExtensions;
                }
            }

            return opts;
        }

        /// <summary>
        /// Keys for the save properties; OnSaveT reads the quality value back from the token with
        /// the same member.
        /// </summary>
        private enum PropertyNames
        {
            Quality,
        }

        #region Save

        public override PropertyCollection OnCreateSavePropertyCollection()
        {
            // Quality defaults to 90 and is limited to 0 through 100 inclusive.
            List<Property> props =
                new List<Property>()
                {
                    new Int32Property(PropertyNames.Quality, 90, 0, 100),
                };

            PropertyCollection pc = new PropertyCollection(props);
            return pc;
        }

        public override ControlInfo OnCreateSaveConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultSaveConfigUI(props);

            // Replaces the default label of the quality control with a localized display name.
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HeifFileType.ConfigUI.Quality.DisplayName"));

            return configUI;
        }

        #endregion

        #region Load

        protected override Document OnLoad(Stream input)
        {
            // Checked before reading the stream, so a missing decoder reports the install link
            // rather than a decoding failure.
            if (!codecInfo.IsDecoderAvailable)
            {
                throw CreateCodecRequiredException();
            }

            try
            {
                return WicHelpers.Load(input, containerFormat: null, VendorIDs.Microsoft);
            }
            catch (UnknownImageFormatException ex)
            {
                // When WIC cannot recognize the data, the message is replaced with the
                // codec-required text; the bare throw keeps the original exception and stack
                // trace.
                string text = GetCodecRequiredErrorText();

                ExceptionUtil.SetLocalizedMessage(ex, text);
                throw;
            }
        }
        #endregion

        #region Save

        protected override void OnSaveT(Document input, Stream output, PropertyBasedSaveConfigToken token, Surface scratchSurface, ProgressEventHandler progressCallback)
        {
            if (!codecInfo.IsEncoderAvailable)
            {
                throw CreateCodecRequiredException();
            }

            try
            {
                Int32Property quality = token.GetProperty<Int32Property>(PropertyNames.Quality);

                // Composites all layers into scratchSurface, whose pixels are the ones saved.
                input.Flatten(scratchSurface);

                // Convert the Surface to a bitmap and save it
                ISurface<ColorBgra> surfaceAdapter = scratchSurface;
                // Prepares the surface for conversion to 24-bit BGR with no alpha channel, passing
                // 0 as the transparent pixel index.
                FileTypeHelpers.PrepareForNonBgra32Conversion(scratchSurface, SavableBitDepths.Bgr24, transparentAlphaPixelIndex: 0);
                using IBitmapSource<ColorBgra32> bgraBitmap = surfaceAdapter.CreateSharedBitmapBgra32();

                IBitmapSource<ColorBgra32> bitmapToSave = bgraBitmap;
                // The quality option is min + (value - min) / (max - min), clamped to the
                // property's range; with the 0 to 100 range, 90 becomes 0.9 and 100 becomes 1.0.
                // The bitmap is disposed when the method exits.
                WicHelpers.Save(
                    bitmapToSave,
                    input.GetDpi(),
                    input.Metadata,
                    output,
                    ContainerFormats.Heif,
                    vendorID: VendorIDs.Microsoft,
                    metadataTranscoder: new HeifMetadataTranscoder(),
                    new Dictionary<PropertyBagKey, object>()
                    {
                        { HeifEncoderOptions.ImageQuality, Math.Clamp((float)quality.MinValue + ((float)((int)quality.Value - quality.MinValue) / (float)(quality.MaxValue - quality.MinValue)), quality.MinValue, quality.MaxValue) }
                    },
                    SavableBitDepths.Bgr24,
                    null,
                    transparentAlphaPixelIndex: 0,
                    progressCallback,
                    this);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Only this HRESULT gets the codec-required message; any other COM error is
                // rethrown unchanged.
                if (ex.HResult == unchecked((int)0xc00d5212))
                {
                    string text = GetCodecRequiredErrorText();
                    ExceptionUtil.SetLocalizedMessage(ex, text);
                }
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Builds the exception that OnLoad and OnSaveT throw when the codec is absent, with the
        /// localized install message attached.
        /// </summary>
        private ImagingComponentNotFoundException CreateCodecRequiredException()
        {
            ImagingComponentNotFoundException ex = new ImagingComponentNotFoundException();
            string text = GetCodecRequiredErrorText();
            ExceptionUtil.SetLocalizedMessage(ex, text);
            return ex;
        }

        /// <summary>
        /// Fills the resource format string with the codec's install URL, formatted for the current
        /// culture.
        /// </summary>
        private string GetCodecRequiredErrorText()
        {
            string message = PdnResources.GetString("HeifFileType.CodecRequiredFromStoreError.Format");
            string url = codecInfo.InstallUrl;
            return string.Format(CultureInfo.CurrentCulture, message, url);
        }
    }
}
