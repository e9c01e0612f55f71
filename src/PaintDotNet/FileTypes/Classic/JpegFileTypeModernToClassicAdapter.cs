/*
 * Presents the modern JPEG file type through both the classic FileType base class and the classic
 * JPEG file type interface. Save tokens are JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter
 * objects seeded with the modern saver's default options. Both the classic OnSave override and the
 * explicit IFileType.Save route to one private OnSave, which passes the token's options to the
 * modern saver. Loading runs the modern loader, converts to BGRA32 and then to a classic Document.
 * The class reports that it supports configuration, yet building a configuration widget throws.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class JpegFileTypeModernToClassicAdapter
        : PaintDotNet.FileType,
          PaintDotNet.IJpegFileType
    {
        private readonly JpegFileType jpegFileType;
        /// <summary>
        /// Typed reference used for loading and saving; the concrete jpegFileType field is used
        /// when creating save tokens.
        /// </summary>
        private IJpegFileType jpegFileTypeRef;

        public JpegFileTypeModernToClassicAdapter(JpegFileType jpegFileType)
            : base(
                jpegFileType.Name,
                jpegFileType.Info.ToClassicFileTypeOptions(),
                null)
        {
            this.jpegFileType = jpegFileType;
            this.jpegFileTypeRef = jpegFileType.CreateRef<IJpegFileType>();
        }

        private JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter CreateSaveToken()
        {
            using var saver = jpegFileType.CreateSaver();
            var optionsModern = saver.CreateDefaultSaveOptions();
            return new JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter(optionsModern);
        }

        protected override SaveConfigToken OnCreateDefaultSaveConfigToken()
        {
            return CreateSaveToken();
        }

        /// <summary>
        /// Explicit implementation for the classic JPEG interface, returning the same kind of token
        /// as OnCreateDefaultSaveConfigToken.
        /// </summary>
        PaintDotNet.IJpegFileTypeSaveToken PaintDotNet.IJpegFileType.CreateSaveToken()
        {
            return CreateSaveToken();
        }

        private protected override bool OnGetSupportsConfiguration()
        {
            // Reports configuration support, so classic callers expect a configurable token from
            // OnCreateDefaultSaveConfigToken.
            return true;
        }

        protected override Document OnLoad(Stream input)
        {
            using var loader = jpegFileTypeRef.CreateLoader();
            using var documentModern = loader.Load(input);
            using var documentModernBgra = documentModern.ConvertToNative<ColorBgra32>(reuseAllocations: true);
            return documentModernBgra.ConvertToClassic(preserveHistoryEvents: true);
        }

        private void OnSave(Document document, Stream output, JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter token, ProgressEventHandler? progressCallback)
        {
            using var modernDocument = document.ConvertToFileTypeDocument(FileTypeDocumentFactory.Instance, isFullTransfer: true);
            using var saver = jpegFileTypeRef.CreateSaver();
            saver.Save(output, modernDocument, token.SaveOptions, progressCallback);
        }

        protected override void OnSave(Document document, Stream output, SaveConfigToken token, Surface? scratchSurface, ProgressEventHandler? progressCallback)
        {
            // A token not created by CreateSaveToken fails this cast with InvalidCastException.
            var saveOptionsToJpegFileTypeSaveTokenAdapter = (JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter)token;
            OnSave(document, output, saveOptionsToJpegFileTypeSaveTokenAdapter, progressCallback);
        }

        void PaintDotNet.IFileType.Save(Document document, Stream output, PaintDotNet.IFileTypeSaveToken token, ProgressEventHandler? progressCallback)
        {
            var saveOptionsToJpegFileTypeSaveTokenAdapter = (JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter)token;
            // A null progressCallback is replaced by a handler that does nothing, so the private
            // OnSave always receives one.
            this.OnSave(document, output, saveOptionsToJpegFileTypeSaveTokenAdapter, progressCallback ?? new ProgressEventHandler((s, e) => { }));
        }

        public override SaveConfigWidget CreateSaveConfigWidget()
        {
            throw new NotImplementedException("Save configuration UI is not supported via IFileTypesService");
        }

        /// <summary>
        /// Routes the interface call to the inherited FileType.Load.
        /// </summary>
        Document PaintDotNet.IFileType.Load(Stream input) => base.Load(input);
    }
}
