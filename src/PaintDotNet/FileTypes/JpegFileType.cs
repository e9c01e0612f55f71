/*
 * Registers JPEG as a built-in, configurable file type that loads and saves through the Windows
 * Imaging Component helpers with the Microsoft codec. The file type keeps one frozen option set
 * for all instances, built by the static constructor. Its Loader decodes a stream straight into a
 * document. Its Saver defines two save properties, quality and chroma subsampling, and builds
 * their UI; at save time it flattens the document, turns those properties into encoder options and
 * writes a 24-bit image with its metadata. SaveOptions is the typed view over those properties
 * that the Saver and callers read and write.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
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
    internal sealed class JpegFileType
        : PropertyBasedFileType<JpegFileType.SaveOptions>, IJpegFileType, IFileTypeModernToClassicAdapterFactory
    {
        /// <summary>
        /// Built once by the static constructor and frozen before any instance passes it to the
        /// base, so every JpegFileType shares the same extension lists.
        /// </summary>
        private static readonly FileTypeOptions options;

        static JpegFileType()
        {
            options = CreateFileTypeOptions()
                .ToFrozen();
        }

        /// <summary>
        /// Moves ".jpg" to the front of both extension lists taken from the WIC JPEG codec,
        /// whatever order the codec uses; Remove then Insert also adds it when the codec doesn't
        /// list it. For example [".jpeg", ".jpg", ".jpe"] becomes [".jpg", ".jpeg", ".jpe"].
        /// </summary>
        private static FileTypeOptions CreateFileTypeOptions()
        {
            var loadExtensions = WicHelpers.GetLoadExtensions(ContainerFormats.Jpeg, VendorIDs.Microsoft).ToList();
            loadExtensions.Remove(".jpg");
            loadExtensions.Insert(0, ".jpg");

            var saveExtensions = WicHelpers.GetSaveExtensions(ContainerFormats.Jpeg, VendorIDs.Microsoft).ToList();
            saveExtensions.Remove(".jpg");
            saveExtensions.Insert(0, ".jpg");

            // Starts from the default options and changes only the two extension lists and the
            // flag that makes saving configurable.
            var resultOptions = FileTypeOptions
                .Create() with
            {
                LoadExtensions = loadExtensions,
                SaveExtensions = saveExtensions,
                IsSavingConfigurable = true
            };

            return resultOptions;
        }
        
        /// <summary>
        /// Every instance reuses the shared options and the display name "JPEG".
        /// </summary>
        public JpegFileType(IFileTypeHost host)
            : base(host, "JPEG", options)
        {
        }

        internal sealed override bool IsBuiltIn => true;

        protected override PropertyBasedFileTypeLoader OnCreatePropertyBasedLoader()
        {
            return new Loader(this);
        }

        /// <summary>
        /// Gives callers of IJpegFileType a loader typed as IJpegFileTypeLoader by going through
        /// the base CreateLoader and converting its result with CastOrTransferRef, rather than
        /// constructing Loader here.
        /// </summary>
        IJpegFileTypeLoader IJpegFileType.CreateLoader()
        {
            return base.CreateLoader().CastOrTransferRef<IJpegFileTypeLoader>();
        }

        /// <summary>
        /// Also used by OnCreatePropertyBasedSaver2, so both creation paths produce the same Saver
        /// type.
        /// </summary>
        internal Saver CreateSaver()
        {
            return new Saver(this);
        }

        protected override PropertyBasedFileTypeSaver<SaveOptions> OnCreatePropertyBasedSaver2()
        {
            return CreateSaver();
        }

        /// <summary>
        /// Like the loader counterpart, goes through the base CreateSaver and converts the result
        /// to IJpegFileTypeSaver.
        /// </summary>
        IJpegFileTypeSaver IJpegFileType.CreateSaver()
        {
            return base.CreateSaver().CastOrTransferRef<IJpegFileTypeSaver>();
        }

        PaintDotNet.FileType IFileTypeModernToClassicAdapterFactory.CreateModernToClassicAdapter()
        {
            return new JpegFileTypeModernToClassicAdapter(this);
        }
        /// <summary>
        /// The same members key the properties in Saver.OnCreateDefaultSaveProperties, in the UI
        /// setup and in the SaveOptions accessors, so a rename must stay consistent across all
        /// three.
        /// </summary>
        private enum SavePropertyNames
        {
            Quality,
            YCrCbSubsampling
        }

        private sealed class Loader
            : PropertyBasedFileTypeLoader, IJpegFileTypeLoader
        {
            public Loader(JpegFileType fileType)
                : base(fileType)
            {
            }

            /// <summary>
            /// Decodes the whole stream through WIC with the Microsoft codec, forcing no container
            /// format, and passes along the document factory and the context's
            /// MetadataForSaveOptions.
            /// </summary>
            protected override IFileTypeDocument OnLoad(IPropertyBasedFileTypeLoadContext context)
            {
                IFileTypeDocumentFactory factory = context.Factory;
                Stream input = context.Input;

                return WicHelpers.Load(factory, input, forcedContainerFormat: null, VendorIDs.Microsoft, context.MetadataForSaveOptions);
            }
        }

        /// <summary>
        /// Typed wrapper over the property collection from Saver.OnCreateDefaultSaveProperties;
        /// each accessor looks its property up by name on every call instead of caching it.
        /// </summary>
        internal sealed class SaveOptions : PropertyBasedFileTypeSaveOptions, IJpegFileTypeSaveOptions, ICustomPropertyBasedFileTypeSaveOptions<SaveOptions>
        {
            public static SaveOptions Create(PropertyCollection properties) => new(properties);

            public SaveOptions(PropertyCollection properties)
                : base(properties)
            {
            }

            private SaveOptions(SaveOptions copyMe)
                : base(copyMe)
            {
            }

            /// <summary>
            /// NotNull expects the collection to hold a Quality property, which collections built
            /// by the Saver do.
            /// </summary>
            private Int32Property QualityProperty => GetProperty<Int32Property>(SavePropertyNames.Quality).NotNull();

            public int Quality
            {
                get => QualityProperty.Value;
                set => QualityProperty.Value = value;
            }

            private StaticListChoiceProperty YCrCbSubsamplingProperty =>
                GetProperty<StaticListChoiceProperty>(SavePropertyNames.YCrCbSubsampling).NotNull();

            /// <summary>
            /// The getter casts the stored choice back to the enum; this works because every choice
            /// in the list is a JpegYCrCbSubsamplingOption value.
            /// </summary>
            public JpegYCrCbSubsamplingOption YCrCbSubsampling
            {
                get => (JpegYCrCbSubsamplingOption) YCrCbSubsamplingProperty.Value;
                set => YCrCbSubsamplingProperty.Value = value;
            }

            /// <summary>
            /// Uses the private copy constructor so that a clone is still a SaveOptions.
            /// </summary>
            private protected override SaveOptions OnClone2()
            {
                return new SaveOptions(this);
            }
        }

        internal sealed class Saver
            : PropertyBasedFileTypeSaver<SaveOptions>, IJpegFileTypeSaver
        {
            public Saver(JpegFileType fileType)
                : base(fileType)
            {
            }

            /// <summary>
            /// Quality defaults to 95 within 0 to 100. Default index 1 selects Subsample422, the
            /// second entry, so reordering the choices also changes the default.
            /// </summary>
            protected override PropertyCollection OnCreateDefaultSaveProperties()
            {
                List<Property> propertyList = [];

                propertyList.Add(
                    new Int32Property(
                        name: SavePropertyNames.Quality,
                        defaultValue: 95,
                        minValue: 0,
                        maxValue: 100));

                propertyList.Add(
                    new StaticListChoiceProperty(
                        name: SavePropertyNames.YCrCbSubsampling,
                        choices: new object[]
                        {
                           JpegYCrCbSubsamplingOption.Subsample444,
                           JpegYCrCbSubsamplingOption.Subsample422,
                           JpegYCrCbSubsamplingOption.Subsample440,
                           JpegYCrCbSubsamplingOption.Subsample420,
                        },
                        defaultChoiceIndex: 1));

                return new PropertyCollection(propertyList);
            }

            /// <summary>
            /// Starts from the generated default UI and swaps in localized text: the quality label,
            /// the subsampling label and one display name for each of the four subsampling choices.
            /// A choice added to the property list needs its own SetValueDisplayName line here.
            /// </summary>
            protected override ControlInfo OnCreateSaveOptionsUI(PropertyCollection props)
            {
                ControlInfo configUI = CreateDefaultSaveOptionsUI(props);
                configUI.SetPropertyControlValue(SavePropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("JpegFileType.ConfigUI.Quality.DisplayName"));

                PropertyControlInfo yCrCbSubsamplingControlInfo = configUI.FindControlForPropertyName(SavePropertyNames.YCrCbSubsampling);
                yCrCbSubsamplingControlInfo.ControlProperties[ControlInfoPropertyNames.DisplayName].Value = PdnResources.GetString("JpegFileType.ConfigUI.YCrCbSubsampling.DisplayName");
                yCrCbSubsamplingControlInfo.SetValueDisplayName(JpegYCrCbSubsamplingOption.Subsample444, PdnResources.GetString("JpegFileType.ConfigUI.YCrCbSubsampling.Subsample444.DisplayName"));
                yCrCbSubsamplingControlInfo.SetValueDisplayName(JpegYCrCbSubsamplingOption.Subsample422, PdnResources.GetString("JpegFileType.ConfigUI.YCrCbSubsampling.Subsample422.DisplayName"));
                yCrCbSubsamplingControlInfo.SetValueDisplayName(JpegYCrCbSubsamplingOption.Subsample440, PdnResources.GetString("JpegFileType.ConfigUI.YCrCbSubsampling.Subsample440.DisplayName"));
                yCrCbSubsamplingControlInfo.SetValueDisplayName(JpegYCrCbSubsamplingOption.Subsample420, PdnResources.GetString("JpegFileType.ConfigUI.YCrCbSubsampling.Subsample420.DisplayName"));

                return configUI;
            }

            /// <summary>
            /// Returns the base class's default options typed as IJpegFileTypeSaveOptions.
            /// </summary>
            IJpegFileTypeSaveOptions IJpegFileTypeSaver.CreateDefaultSaveOptions()
            {
                return base.CreateDefaultSaveOptions();
            }

            /// <summary>
            /// Public entry point that takes the interface options type and hands every argument to
            /// the base Save unchanged.
            /// </summary>
            public void Save(
                Stream output,
                IReadOnlyFileTypeDocument document,
                IJpegFileTypeSaveOptions options,
                ProgressEventHandler? progressCallback = null)
            {
                base.Save(output, document, options, progressCallback);
            }

            /// <summary>
            /// Maps the 0–100 quality onto the encoder's 0.0–1.0 scale and clamps anything outside
            /// it: 95 gives 0.95, 150 would give 1.0 and -5 would give 0.0. The subsampling choice
            /// is passed as is.
            /// </summary>
            protected override void OnSave(IPropertyBasedFileTypeSaveContext<SaveOptions> context)
            {
                Dictionary<PropertyBagKey, object> encoderOptions = new()
                {
                    [JpegEncoderOptions.ImageQuality] = float.Clamp(context.Options.Quality / 100f, 0f, 1f),
                    [JpegEncoderOptions.JpegYCrCbSubsampling] = context.Options.YCrCbSubsampling,
                };

                // Flattens the document into one BGRA image and wraps it with an alpha threshold
                // of 0 before it is written as 24-bit BGR, which has no alpha channel. The using
                // declarations dispose the wrapper first and then the composite when the method
                // ends.
                using var compositeBitmap = context.Document.GetCompositeBitmapBgra32();
                using IBitmapSource<ColorBgra32> opaqueCompositeBitmap = new AlphaThresholdBitmapSourceBgra32(compositeBitmap, 0);

                // Writes the image, its DPI and the document's EXIF, IPTC, XMP and custom metadata
                // into a JPEG container with the Microsoft encoder, translating metadata through
                // JpegMetadataTranscoder. No palette and a dither level of 0 are passed, matching
                // the non-indexed Bgr24 depth.
                WicHelpers.Save(
                    input: opaqueCompositeBitmap,
                    inputResolution: context.Document!.Resolution.ToDpi(),
                    context.Document.Metadata.Exif.Items,
                    context.Document.Metadata.Iptc.Items,
                    context.Document.Metadata.Xmp.XmpPacket,
                    context.Document.Metadata.Custom.Items,
                    context.Output,
                    ContainerFormats.Jpeg,
                    VendorIDs.Microsoft,
                    new JpegMetadataTranscoder(),
                    encoderOptions,
                    SavableBitDepths.Bgr24,
                    null,
                    0,
                    context.ProgressCallback,
                    this);
            }
        }
    }
}
