/*
 * Presents a modern file type through the classic FileType base class. Loading runs the modern
 * loader, converts the result to a BGRA32 document and then to a classic Document. Saving converts
 * the classic document the other way and hands it to a modern saver. Save settings pass between
 * the two sides inside a FileTypeSaveOptionsToSaveConfigTokenAdapter token.
 */
using PaintDotNet.Data;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class FileTypeModernToClassicAdapter
        : PaintDotNet.FileType
    {
        private IFileType fileType;

        public FileTypeModernToClassicAdapter(IFileType fileType)
            : base(
                fileType.Info.Name,
                fileType.Info.ToClassicFileTypeOptions(),
                null)
        {
            // Own reference to the modern file type; each load and save creates its loader or
            // saver from it.
            this.fileType = fileType.CreateRef();
        }

        protected override SaveConfigToken OnCreateDefaultSaveConfigToken()
        {
            // Non-configurable types keep the base token; OnSave uses the saver's default options for it.
            if (!fileType.Info.IsSavingConfigurable)
            {
                return base.OnCreateDefaultSaveConfigToken();
            }

            // The saver is created only to get its default options and is disposed when the method
            // returns.
            using var saver = fileType.CreateSaver();
            return new FileTypeSaveOptionsToSaveConfigTokenAdapter(saver.CreateDefaultSaveOptions());
        }

        protected override Document OnLoad(Stream input)
        {
            using var loader = fileType.CreateLoader();
            using var modernDocument = loader.Load(input);
            // Pixels are converted to BGRA32 before the classic conversion, and both intermediate
            // documents are disposed when the method returns.
            using var modernDocumentBgra = modernDocument.ConvertToNative<ColorBgra32>(reuseAllocations: true);
            return modernDocumentBgra.ConvertToClassic(preserveHistoryEvents: true);
        }

        protected override void OnSave(Document document, Stream output, SaveConfigToken token, Surface? scratchSurface, ProgressEventHandler? progressCallback)
        {
            // Tokens made by OnCreateDefaultSaveConfigToken carry save options. Any other token
            // falls back to the saver's default options.
            var saveOptionsToSaveConfigTokenAdapter = token as FileTypeSaveOptionsToSaveConfigTokenAdapter;

            using var modernDocument = document.ConvertToFileTypeDocument(FileTypeDocumentFactory.Instance, isFullTransfer: true);
            using var saver = fileType.CreateSaver();
            // Without an adapter token, for example a plain token from the base class, the saver's
            // default options are used.
            var saveOptions = saveOptionsToSaveConfigTokenAdapter?.SaveOptions ?? saver.CreateDefaultSaveOptions();
            saver.Save(output, modernDocument, saveOptions, progressCallback);
        }

        public override SaveConfigWidget CreateSaveConfigWidget()
        {
            // Throws on every call, so callers must not request a configuration UI from this
            // adapter.
            throw new NotImplementedException("Save configuration UI is not supported via IFileTypesService");
        }
    }
}
