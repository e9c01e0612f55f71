/*
 * Wraps a codec described by MicrosoftStoreCodecInfo as a property-based file type. The
 * constructor turns the codec's support and availability into load and save extensions. The nested
 * Loader and Saver check the decoder or encoder before each operation and otherwise go through
 * WicHelpers with the Microsoft vendor. When the codec turns out to be missing, the failure
 * carries a localized message with the codec's install URL. Saving flattens the document,
 * thresholds alpha at 0 and encodes 24-bit BGR at a quality of 0–100 scaled to 0–1.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Codecs;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace PaintDotNet.FileTypes;

internal abstract class HeifFileType
    : PropertyBasedFileType
{
    /// <summary>
    /// Availability is queried from this at every load and save, not captured once at construction.
    /// </summary>
    private readonly MicrosoftStoreCodecInfo codecInfo;

    public HeifFileType(IFileTypeHost host, string name, MicrosoftStoreCodecInfo codecInfo)
        : base(host, name, CreateFileTypeOptionsFromCodecInfo(codecInfo))
    {
        this.codecInfo = codecInfo;
    }

    /// <summary>
    /// Extensions are registered when the codec is supported and is either present or installable.
    /// A supported codec with a missing but installable decoder still gets its load extensions, so
    /// opening such a file reaches OnLoad and raises the install message. An unsupported codec gets
    /// options with no extensions at all.
    /// </summary>
    private static FileTypeOptions CreateFileTypeOptionsFromCodecInfo(MicrosoftStoreCodecInfo codecInfo)
    {
        FileTypeOptions options = FileTypeOptions.Create();

        if (codecInfo.IsSupported)
        {
            if (codecInfo.IsDecoderAvailable || codecInfo.CanBeInstalled)
            {
                options.LoadExtensions = codecInfo.LoadExtensions;
            }

            if (codecInfo.IsEncoderAvailable || codecInfo.CanBeInstalled)
            {
                // Saving is marked configurable only alongside the save extensions, which lets the
                // quality UI below appear.
                options.IsSavingConfigurable = true;
                options.SaveExtensions = codecInfo.SaveExtensions;
            }
        }

        return options;
    }

    /// <summary>
    /// Sealed, so derived types such as HeicFileType cannot change it.
    /// </summary>
    internal sealed override bool IsBuiltIn => true;

    protected override PropertyBasedFileTypeLoader OnCreatePropertyBasedLoader()
    {
        return new Loader(this);
    }

    protected override PropertyBasedFileTypeSaver OnCreatePropertyBasedSaver()
    {
        return new Saver(this);
    }

    /// <summary>
    /// Shared by Loader and Saver, which throw it before touching the stream when the codec is
    /// absent.
    /// </summary>
    private ImagingComponentNotFoundException CreateCodecRequiredException()
    {
        ImagingComponentNotFoundException exception = new ImagingComponentNotFoundException();
        string text = this.GetCodecRequiredErrorText();
        ExceptionUtil.SetLocalizedMessage(exception, text);
        return exception;
    }

    private string GetCodecRequiredErrorText()
    {
        string format = PdnResources.GetString("HeifFileType.CodecRequiredFromStoreError.Format");
        string url = codecInfo.InstallUrl;

        // The resource format receives the install URL as its only argument, formatted with the
        // current culture.
        return string.Format(CultureInfo.CurrentCulture, format, url);
    }

    private sealed class Loader
        : PropertyBasedFileTypeLoader
    {
        public Loader(HeifFileType fileType)
            : base(fileType)
        {
            this.FileType = fileType;
        }

        private HeifFileType FileType { get; }

        protected override IFileTypeDocument OnLoad(
            IPropertyBasedFileTypeLoadContext context)
        {
            if (!this.FileType.codecInfo.IsDecoderAvailable)
            {
                throw this.FileType.CreateCodecRequiredException();
            }

            try
            {
                // A null forcedContainerFormat means no container format is forced on the reader.
                return WicHelpers.Load(
                    context.Factory,
                    context.Input,
                    forcedContainerFormat: null,
                    VendorIDs.Microsoft,
                    context.MetadataForSaveOptions);
            }
            catch (UnknownImageFormatException uife)
            {
                // Failing to recognize the stream is reported as the codec being required; only
                // the message changes.
                string errorText = this.FileType.GetCodecRequiredErrorText();
                ExceptionUtil.SetLocalizedMessage(uife, errorText);
                // The bare throw rethrows the same exception object and type with its original
                // stack, now carrying the new message.
                throw;
            }
        }
    }

    private sealed class Saver
        : PropertyBasedFileTypeSaver
    {
        /// <summary>
        /// Compared against the HResult of a COMException raised while saving, to tell a missing
        /// codec apart from other COM failures.
        /// </summary>
        private const int CodecNotFoundHResult = unchecked((int)0xC00D5212);

        public Saver(HeifFileType fileType)
            : base(fileType)
        {
            this.FileType = fileType;
        }

        private HeifFileType FileType { get; }

        private enum SavePropertyNames
        {
            Quality,
        }

        protected override PropertyCollection OnCreateDefaultSaveProperties()
        {
            // Quality defaults to 90 within the range 0 to 100.
            PropertyCollection props = new PropertyCollection(
                new List<Property>()
                {
                    new Int32Property(SavePropertyNames.Quality, 90, 0, 100),
                });

            return props;
        }

        protected override ControlInfo OnCreateSaveOptionsUI(PropertyCollection props)
        {
            // The default UI is kept, and only the quality control's display name is replaced with
            // a localized string.
            ControlInfo configUI = CreateDefaultSaveOptionsUI(props);

            configUI.SetPropertyControlValue(
                SavePropertyNames.Quality,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("HeifFileType.ConfigUI.Quality.DisplayName"));

            return configUI;
        }

        protected override void OnSave(IPropertyBasedFileTypeSaveContext context)
        {
            if (!this.FileType.codecInfo.IsEncoderAvailable)
            {
                throw this.FileType.CreateCodecRequiredException();
            }

            try
            {
                // Scales percent to a fraction, so 90 becomes 0.9. The clamp keeps the result
                // within 0 to 1 even if the property holds an out-of-range value such as 150,
                // which would give 1.
                float imageQuality = float.Clamp(context.Options
                    .GetProperty<Int32Property>(SavePropertyNames.Quality).Value / 100f, 0f, 1f);

                Dictionary<PropertyBagKey, object> encoderOptions = new()
                {
                    { HeifEncoderOptions.ImageQuality, imageQuality }
                };

                using IFileTypeCompositeBitmap<ColorBgra32> compositeBitmap =
                    context.Document.GetCompositeBitmapBgra32();

                using AlphaThresholdBitmapSourceBgra32 bitmapSource =
                    new(compositeBitmap, 0);

                // Encodes the alpha-thresholded composite into the HEIF container as Bgr24,
                // passing resolution as DPI, the EXIF, IPTC, XMP and custom metadata, and
                // HeifMetadataTranscoder.
                WicHelpers.Save(
                    bitmapSource,
                    context.Document.Resolution.ToDpi(),
                    context.Document.Metadata.Exif.Items,
                    context.Document.Metadata.Iptc.Items,
                    context.Document.Metadata.Xmp.XmpPacket,
                    context.Document.Metadata.Custom.Items,
                    context.Output,
                    ContainerFormats.Heif,
                    VendorIDs.Microsoft,
                    new HeifMetadataTranscoder(),
                    encoderOptions,
                    SavableBitDepths.Bgr24,
                    null,
                    0,
                    context.ProgressCallback,
                    this);
            }
            catch (COMException comEx)
            {
                // Only this HRESULT gets the install message; any other COM error is rethrown
                // untouched.
                if (comEx.HResult == CodecNotFoundHResult)
                {
                    string errorText = this.FileType.GetCodecRequiredErrorText();
                    ExceptionUtil.SetLocalizedMessage(comEx, errorText);
                }

                throw;
            }
        }
    }
}
