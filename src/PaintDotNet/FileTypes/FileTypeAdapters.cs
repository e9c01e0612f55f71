/*
 * Adapts classic file-type plugins to the modern file-type interfaces, and copies metadata between
 * classic and modern documents. Factory wrappers call a classic factory and wrap each returned
 * FileType in FileTypeClassicToModernAdapter, which gives the same modern host to every adapter.
 * Each adapter makes a Loader or Saver on request. The Loader converts the classic document that
 * the plugin loads into a modern one. The Saver converts the modern document back to a classic one
 * and unwraps the classic SaveConfigToken from the save options. Save options and their UI wrap
 * the classic token and widget, so the classic plugin keeps working on its own objects throughout.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.SystemLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Presents a classic FileType through the modern IFileType interface.
    /// </summary>
    internal sealed class FileTypeClassicToModernAdapter
        : RefTrackedObject,
          IFileType,
          IFileTypeClassicToModernAdapter,
          IPluginSupportInfoProvider
    {
        private readonly IFileTypeHost hostModern;
        private readonly PaintDotNet.FileType fileTypeClassic;
        private readonly IFileTypeOptions optionsModern;
        /// <summary>
        /// Not readonly because the Info getter assigns it on first read when the constructor was
        /// given no info.
        /// </summary>
        private IFileTypeInfo infoModern;

        internal IFileTypeHost Host => this.hostModern;

        /// <summary>
        /// The explicit interface member and the internal Host property return the same stored
        /// host.
        /// </summary>
        IFileTypeHost IFileType.Host => this.hostModern;
        /// <summary>
        /// Reads through Info, so asking this can build the info adapter if none was passed to the
        /// constructor.
        /// </summary>
        public bool IsBuiltIn => this.Info.IsBuiltIn;

        /// <summary>
        /// Passes null info, so Info is built lazily from the host and classic type on first use.
        /// </summary>
        public FileTypeClassicToModernAdapter(IFileTypeHost hostModern, PaintDotNet.FileType fileTypeClassic)
            : this(hostModern, fileTypeClassic, null)
        {
        }

        /// <summary>
        /// The classic type is dereferenced at once to build options, so a null fileTypeClassic
        /// throws here rather than later.
        /// </summary>
        public FileTypeClassicToModernAdapter(IFileTypeHost hostModern, PaintDotNet.FileType fileTypeClassic, IFileTypeInfo infoModern)
        {
            this.hostModern = hostModern;
            this.fileTypeClassic = fileTypeClassic;
            // Options are taken and frozen once here, so later changes on the classic type are not
            // seen.
            this.optionsModern = fileTypeClassic.CreateModernFileTypeOptions().ToFrozen();
            // A given info is held as a ref of its own, released in Dispose; otherwise one is
            // built on first use.
            this.infoModern = infoModern?.CreateRef();
        }

        /// <summary>
        /// Frees the info field before base disposal; the host and classic type are not disposed
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.infoModern, disposing);

            base.Dispose(disposing);
        }

        public PaintDotNet.FileType FileTypeClassic => this.fileTypeClassic;

        /// <summary>
        /// Built lazily, and the field is released on dispose whichever way it was set.
        /// </summary>
        public IFileTypeInfo Info => this.infoModern ??= new FileTypeInfoClassicToModernAdapter(this.hostModern, this.fileTypeClassic);

        /// <summary>
        /// Taken straight from the classic type on each read.
        /// </summary>
        public string Name => this.fileTypeClassic.Name;

        public IFileTypeOptions Options => this.optionsModern;

        /// <summary>
        /// Support info is looked up from the wrapped classic instance, not from the adapter.
        /// </summary>
        IPluginSupportInfo IPluginSupportInfoProvider.GetPluginSupportInfo() => PluginSupportInfo.GetPluginSupportInfo(this.fileTypeClassic);

        /// <summary>
        /// No caching: each call returns a new Loader bound to this adapter.
        /// </summary>
        public IFileTypeLoader CreateLoader()
        {
            return new Loader(this);
        }

        public IFileTypeSaver CreateSaver()
        {
            return new Saver(this);
        }

        /// <summary>
        /// Delegates reading to the classic type's Load and converts the result into a document
        /// made by the context's factory.
        /// </summary>
        private sealed class Loader : FileTypeLoader
        {
            private readonly FileTypeClassicToModernAdapter fileType;

            public Loader(FileTypeClassicToModernAdapter fileType)
                : base(fileType)
            {
                this.fileType = fileType;
            }

            protected override IFileTypeDocument OnLoad(IFileTypeLoadContext context)
            {
                // The classic document is disposed after conversion, so the copy must not share
                // its memory.
                using var doc = this.fileType.FileTypeClassic.Load(context.Input);
                return doc.ConvertToFileTypeDocument(context.Factory, isFullTransfer: false);
            }
        }

        /// <summary>
        /// Wraps a classic SaveConfigToken as modern save options. The first constructor stores the
        /// given token itself, not a clone, so changes made to that token later show through this
        /// wrapper.
        /// </summary>
        private sealed class SaveConfigTokenToSaveOptionsAdapter
            : FileTypeSaveOptions
        {
            public SaveConfigTokenToSaveOptionsAdapter(SaveConfigToken token)
            {
                this.Token = token;
            }

            public SaveConfigTokenToSaveOptionsAdapter(SaveConfigTokenToSaveOptionsAdapter copyMe)
                : base(copyMe)
            {
                // Clones the token so a cloned options object does not change the original's
                // settings.
                this.Token = copyMe.Token.CloneT();
            }

            /// <summary>
            /// Set only by the constructors, so a changed token means a new adapter; the control
            /// below relies on this to replace Options.
            /// </summary>
            public SaveConfigToken Token { get; }

            protected override void OnSerializeTo(IFileTypePropertyBag output)
            {
                // Only property-based tokens can be written to a property bag; any other token
                // throws here.
                if (this.Token is not PropertyBasedSaveConfigToken pbsct)
                {
                    throw new NotSupportedException("BinaryFormatter based serialization is no longer supported for security reasons. Only legacy PropertyBasedFileTypes support persitent settings.");
                }
                else
                {
                    pbsct.Properties.CopyTo(output);
                }
            }

            /// <summary>
            /// Writes the bag's values into the existing token's properties in place, matching the
            /// layout OnSerializeTo writes out.
            /// </summary>
            protected override void OnDeserializeFrom(IReadOnlyFileTypePropertyBag input)
            {
                if (this.Token is not PropertyBasedSaveConfigToken pbsct)
                {
                    throw new NotSupportedException("BinaryFormatter based serialization is no longer supported for security reasons. Only legacy PropertyBasedFileTypes support persitent settings.");
                }
                else
                {
                    pbsct.Properties.CopyFrom(input);
                }
            }

            /// <summary>
            /// Goes through the copy constructor, which clones the token, so the clone and the
            /// original share no settings.
            /// </summary>
            protected override FileTypeSaveOptions OnClone()
            {
                return new SaveConfigTokenToSaveOptionsAdapter(this);
            }
        }

        /// <summary>
        /// Hosts a classic SaveConfigWidget as a child control. It keeps the host and the widget
        /// the same size in both directions and turns the widget's token edits into new Options
        /// values.
        /// </summary>
        private sealed class SaveConfigWidgetToFileTypeSaveOptionsControlAdapter
            : FileTypeSaveOptionsControl
        {
            private SaveConfigWidget classicWidget;

            /// <summary>
            /// Hides the base property with a typed view; the getter casts, so if base.Options
            /// holds any other options type, reading this throws InvalidCastException.
            /// </summary>
            public new SaveConfigTokenToSaveOptionsAdapter Options
            {
                get => (SaveConfigTokenToSaveOptionsAdapter)base.Options;
                set => base.Options = value;
            }

            /// <summary>
            /// The widget is kept for the control's lifetime; its event handlers are attached here
            /// and nothing in this class detaches them.
            /// </summary>
            public SaveConfigWidgetToFileTypeSaveOptionsControlAdapter(SaveConfigWidget classicWidget)
            {
                this.classicWidget = classicWidget;
                // Both events forward to the modern side: token edits become new Options, and size
                // changes resize this control.
                this.classicWidget.TokenChanged += this.OnClassicWidgetTokenChanged;
                this.classicWidget.SizeChanged += this.OnClassicWidgetSizeChanged;

                this.SuspendLayout();
                // The size is set before the widget is added, inside a layout suspend, so layout
                // runs once at the final size.
                this.classicWidget.Size = this.Size;
                this.Controls.Add(this.classicWidget);
                this.ResumeLayout(performLayout: true);
            }

            /// <summary>
            /// Pushes the options' token into the widget, so options set from outside appear in the
            /// classic UI.
            /// </summary>
            protected override void OnOptionsChanged()
            {
                // A null Options clears the widget token.
                this.classicWidget.Token = this.Options?.Token;
                base.OnOptionsChanged();
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                // OnSizeChanged can run during base construction, before classicWidget is set.
                if (this.classicWidget != null)
                {
                    this.classicWidget.Size = this.Size;
                }

                base.OnSizeChanged(e);
            }

            /// <summary>
            /// Together with OnSizeChanged, the two handlers set each other's Size, so a resize on
            /// either side carries over to the other.
            /// </summary>
            private void OnClassicWidgetSizeChanged(object sender, EventArgs e)
            {
                this.Size = this.classicWidget.Size;
            }

            private void OnClassicWidgetTokenChanged(object sender, EventArgs e)
            {
                // A new adapter is made on each change, so Options changes by reference and
                // listeners are notified.
                this.Options = this.classicWidget.Token is null ? null : new SaveConfigTokenToSaveOptionsAdapter(this.classicWidget.Token);
            }

            /// <summary>
            /// Lays out the classic widget before the host runs its own layout.
            /// </summary>
            protected override void OnLayout(LayoutEventArgs e)
            {
                this.classicWidget.PerformLayout();
                base.OnLayout(e);
            }

            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                // Runs after base load so the widget pushes its starting token into Options.
                this.classicWidget.UpdateToken();
            }
        }

        /// <summary>
        /// Saves by converting the modern document to a classic one and calling the classic type's
        /// Save with the token unwrapped from the options.
        /// </summary>
        private sealed class Saver
            : FileTypeSaver
        {
            private readonly FileTypeClassicToModernAdapter fileType;

            public Saver(FileTypeClassicToModernAdapter fileType)
                : base(fileType)
            {
                this.fileType = fileType;
            }

            /// <summary>
            /// Each call wraps a fresh default token from the classic type, so callers never share
            /// default options.
            /// </summary>
            protected override IFileTypeSaveOptions OnCreateDefaultSaveOptions()
            {
                SaveConfigToken classicToken = this.fileType.FileTypeClassic.CreateDefaultSaveConfigToken();
                return new SaveConfigTokenToSaveOptionsAdapter(classicToken);
            }

            /// <summary>
            /// Each call creates a new classic widget and a new adapter around it.
            /// </summary>
            protected override IFileTypeSaveOptionsControl OnCreateSaveOptionsControl()
            {
                SaveConfigWidget classicWidget = this.fileType.FileTypeClassic.CreateSaveConfigWidget();
                return new SaveConfigWidgetToFileTypeSaveOptionsControlAdapter(classicWidget);
            }

            /// <summary>
            /// Cancellation and progress reach the classic code only through
            /// context.ProgressCallback; no other context state besides Output and Options is
            /// passed on.
            /// </summary>
            protected override void OnSave(IFileTypeSaveContext context)
            {
                // Converted to BGRA32, then to a classic document; both are disposed when the
                // method ends.
                using var nativeDoc = context.Document.ConvertToNative<ColorBgra32>(reuseAllocations: false);
                using var classicDoc = nativeDoc.ConvertToClassic(true);
                // The cast assumes the options came from this saver; other option types throw
                // InvalidCastException.
                SaveConfigToken classicToken = ((SaveConfigTokenToSaveOptionsAdapter)context.Options).Token;
                // A scratch surface the size of the document, passed to the classic Save.
                using var surfBoundLock = BitmapAllocator.Allocate<ColorBgra32>(context.Document.Size, BitmapAllocationOptions.None);
                // The surface wraps the allocated pixels as ColorBgra without copying, and is
                // disposed before the allocation because using declarations are disposed in
                // reverse order.
                using var surf = new Surface(surfBoundLock.AsRegionPtr().Cast<ColorBgra>());

                this.fileType.FileTypeClassic.Save(
                    classicDoc,
                    context.Output,
                    classicToken,
                    surf,
                    context.ProgressCallback,
                    callFinishTokenChanged: false);
            }
        }
    }

    /// <summary>
    /// Adapts classic format factories into modern ones, wrapping each returned type.
    /// </summary>
    internal static class FileTypeFactoryExtensions
    {
        /// <summary>
        /// Wraps a factory whose GetFileTypeInstances takes no host; the modern host is only handed
        /// on to the adapters it creates.
        /// </summary>
        private sealed class FileTypeFactoryClassicAsModernWrapper
            : IFileTypeFactory
        {
            private readonly PaintDotNet.IFileTypeFactory factory;

            public FileTypeFactoryClassicAsModernWrapper(PaintDotNet.IFileTypeFactory factory)
            {
                this.factory = Validate.IsNotNull(factory, nameof(factory));
            }

            /// <summary>
            /// Makes one adapter per classic instance in the same order; an empty classic array
            /// gives an empty result.
            /// </summary>
            public IFileType[] CreateFileTypes(IFileTypeHost host)
            {
                PaintDotNet.FileType[] classicFileTypes = this.factory.GetFileTypeInstances();
                IFileType[] modernFileTypes = new IFileType[classicFileTypes.Length];

                for (int i = 0; i < classicFileTypes.Length; ++i)
                {
                    modernFileTypes[i] = new FileTypeClassicToModernAdapter(host, classicFileTypes[i]);
                }

                return modernFileTypes;
            }
        }

        /// <summary>
        /// Gives classic code a host that exposes only the modern host's service provider.
        /// </summary>
        private sealed class FileTypeHostModernAsClassicWrapper
            : PaintDotNet.IFileTypeHost
        {
            private readonly IFileTypeHost hostModern;

            public FileTypeHostModernAsClassicWrapper(IFileTypeHost hostModern)
            {
                this.hostModern = hostModern;
            }

            /// <summary>
            /// Forwards on every read instead of capturing the provider, so it follows whatever the
            /// modern host returns at that time.
            /// </summary>
            public System.IServiceProvider Services => hostModern.Services;
        }

        /// <summary>
        /// Wraps a factory that takes a host, so the classic factory gets a classic view of the
        /// modern host.
        /// </summary>
        private sealed class FileTypeFactory2ClassicAsModernWrapper
            : IFileTypeFactory
        {
            private readonly PaintDotNet.IFileTypeFactory2 factory;

            public FileTypeFactory2ClassicAsModernWrapper(PaintDotNet.IFileTypeFactory2 factory)
            {
                this.factory = Validate.IsNotNull(factory, nameof(factory));
            }

            public IFileType[] CreateFileTypes(IFileTypeHost hostModern)
            {
                // The host is checked before use because it is both wrapped for the classic
                // factory and stored in every adapter.
                Validate.IsNotNull(hostModern, nameof(hostModern));

                // Classic factories see only the modern host's services through a classic host
                // wrapper.
                var hostClassic = new FileTypeHostModernAsClassicWrapper(hostModern);
                PaintDotNet.FileType[] classicFileTypes = this.factory.GetFileTypeInstances(hostClassic);
                IFileType[] modernFileTypes = new IFileType[classicFileTypes.Length];

                for (int i = 0; i < classicFileTypes.Length; ++i)
                {
                    modernFileTypes[i] = new FileTypeClassicToModernAdapter(hostModern, classicFileTypes[i]);
                }

                return modernFileTypes;
            }
        }

        /// <summary>
        /// Which wrapper is built depends on the static type of the argument, because these two
        /// overloads are chosen at compile time.
        /// </summary>
        public static IFileTypeFactory AsModernFileTypeFactory(this PaintDotNet.IFileTypeFactory factory)
        {
            return new FileTypeFactoryClassicAsModernWrapper(factory);
        }

        public static IFileTypeFactory AsModernFileTypeFactory(this PaintDotNet.IFileTypeFactory2 factory2)
        {
            return new FileTypeFactory2ClassicAsModernWrapper(factory2);
        }
    }

    /// <summary>
    /// Copies metadata into a modern document's metadata. Each of the four sections (Exif, IPTC,
    /// XMP and custom) is edited in its own transaction, which is disposed before the next one
    /// begins.
    /// </summary>
    internal static class FileTypeDocumentMetadataExtensions
    {
        /// <summary>
        /// Clears each section first, so destination keeps only what source holds. XMP is simply
        /// replaced.
        /// </summary>
        public static void ReplaceFrom(this IFileTypeDocumentMetadata destination, Metadata source)
        {
            using (var exifTxn = destination.Exif.CreateTransaction())
            {
                exifTxn.Clear();
                // Without the Clear above, items the destination already held but the source lacks
                // would remain.
                exifTxn.SetItems(source.GetExifPropertyItems());
            }

            using (var iptcTxn = destination.Iptc.CreateTransaction())
            {
                iptcTxn.Clear();
                iptcTxn.SetItems(source.GetIptcPropertyItems());
            }

            using (var xmpTxn = destination.Xmp.CreateTransaction())
            {
                xmpTxn.XmpPacket = source.TryGetXmpPacket();
            }

            using (var customTxn = destination.Custom.CreateTransaction())
            {
                customTxn.Clear();
                // Classic user values become the custom section's items.
                var customItems = source.GetUserValues();
                customTxn.SetItems(customItems);
            }
        }

        /// <summary>
        /// Merges without clearing; duplicate items are removed before each section is set.
        /// </summary>
        public static void CopyFrom(this IFileTypeDocumentMetadata destination, PaintDotNet.Imaging.IMetadataDecoder source)
        {
            // The items are buffered in a rented array, then Distinct keeps the first of each set
            // of equal items, in their original order. For example, items A, B, A become A, B.
            // Both buffers are returned when the method exits.
            using var exifItemsBuffer = source.GetExifPropertyItems().ToRentedArray();
            using var exifItemsDistinctBuffer = exifItemsBuffer.Distinct().ToRentedArray();

            using (var exifTxn = destination.Exif.CreateTransaction())
            {
                exifTxn.SetItems(exifItemsDistinctBuffer);
            }

            using var iptcItemsBuffer = source.GetIptcPropertyItems().ToRentedArray();
            using var iptcItemsDistinctBuffer = iptcItemsBuffer.Distinct().ToRentedArray();

            using (var iptcTxn = destination.Iptc.CreateTransaction())
            {
                iptcTxn.SetItems(iptcItemsDistinctBuffer);
            }

            // The packet is read before the XMP transaction opens, so only the assignment happens
            // inside it.
            XmpPacket xmpPacket = source.TryGetXmpPacket();

            using (var xmpTxn = destination.Xmp.CreateTransaction())
            {
                xmpTxn.XmpPacket = xmpPacket;
            }

            // The same buffer-and-distinct steps as for Exif and IPTC are applied to the custom
            // items.
            using var customItemsBuffer = source.GetCustomPropertyItems().ToRentedArray();
            using var customItemsDistinctBuffer = customItemsBuffer.Distinct().ToRentedArray();

            using (var customTxn = destination.Custom.CreateTransaction())
            {
                customTxn.SetItems(customItemsDistinctBuffer);
            }
        }
    }

    internal static partial class FileTypeExtensions
    {
        /// <summary>
        /// Any setting not listed below keeps the value that a default-version FileTypeOptions
        /// gives it.
        /// </summary>
        public static FileTypeOptions CreateModernFileTypeOptions(this PaintDotNet.FileType fileTypeClassic)
        {
            // Starts from default options and copies only these five settings from the classic
            // type.
            var options = new FileTypeOptions(default(FileTypeOptionsVersion))
            {
                LoadExtensions = fileTypeClassic.Options.LoadExtensions,
                SaveExtensions = fileTypeClassic.Options.SaveExtensions,
                IsSavingConfigurable = fileTypeClassic.SupportsConfiguration,
                SupportsSavingLayers = fileTypeClassic.Options.SupportsLayers,
                SupportsCancellationExceptions = fileTypeClassic.Options.SupportsCancellation,
            };

            return options;
        }

        /// <summary>
        /// Reads from the process-wide app settings instance, so every caller sees the same stored
        /// options for a given file type.
        /// </summary>
        internal static IFileTypeSaveOptions TryGetLastSaveOptions(this IFileType fileType)
        {
            Settings.App.AppSettings settings = Settings.App.AppSettings.Instance;
            return settings.FileTypes.SaveOptions.TryGetLastSaveOptions(fileType);
        }

        /// <summary>
        /// Writes to the same settings store that TryGetLastSaveOptions reads, so a later read for
        /// this file type returns these options.
        /// </summary>
        internal static void SetLastSaveOptions(this IFileType fileType, IFileTypeSaveOptions options)
        {
            Settings.App.AppSettings settings = Settings.App.AppSettings.Instance;
            settings.FileTypes.SaveOptions.SetLastSaveOptions(fileType, options);
        }
    }
}
