/*
 * Presents a modern PngFileType through the classic FileType and IPngFileType interfaces. Loading
 * converts the modern loader's document to a native BGRA32 document and then to a classic
 * Document. Saving goes the other way, converting the classic Document and passing the options
 * held by a PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter to the modern saver. Default save
 * tokens are built from the modern saver's default options, and both save entry points cast the
 * token to that adapter type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Imaging;
using PaintDotNet.Indexing;
using System;
using System.IO;

namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class PngFileTypeModernToClassicAdapter
        : PaintDotNet.FileType,
        PaintDotNet.IPngFileType
    {
        private readonly PngFileType pngFileType;
        /// <summary>
        /// Obtained through CreateRef in the constructor; Load and Save create their loaders and
        /// savers from it, while default save tokens use pngFileType directly.
        /// </summary>
        private IPngFileType pngFileTypeRef;

        public PngFileTypeModernToClassicAdapter(PngFileType pngFileType)
            : base(
                pngFileType.Name,
                pngFileType.Info.ToClassicFileTypeOptions(),
                null)
        {
            this.pngFileType = pngFileType;
            this.pngFileTypeRef = pngFileType.CreateRef<IPngFileType>();
        }

        private PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter CreateSaveToken()
        {
            // The saver is needed only for its default options and is disposed before the token is
            // returned.
            using (var saver = pngFileType.CreateSaver())
            {
                return new PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter(saver.CreateDefaultSaveOptions());
            }
        }

        protected override SaveConfigToken OnCreateDefaultSaveConfigToken()
        {
            return CreateSaveToken();
        }

        PaintDotNet.IPngFileTypeSaveToken PaintDotNet.IPngFileType.CreateSaveToken()
        {
            return CreateSaveToken();
        }

        private protected override bool OnGetSupportsConfiguration()
        {
            return true;
        }

        protected override Document OnLoad(Stream input)
        {
            using (var loader = pngFileTypeRef.CreateLoader())
            {
                using (var fileTypeDocument = loader.Load(input))
                {
                    // The using blocks dispose the loader, the loaded document and the native
                    // document once the classic Document has been built from them.
                    using (var nativeDocument = fileTypeDocument.ConvertToNative<ColorBgra32>(reuseAllocations: true))
                    {
                        return nativeDocument.ConvertToClassic(fullyOwned: true);
                    }
                }
            }
        }

        private void OnSave(
            Document document,
            Stream output,
            PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter token,
            ProgressEventHandler progressCallback)
        {
            // The converted document and the saver are disposed as soon as Save returns.
            using (var documentFileType = document.ConvertToFileTypeDocument(FileTypeDocumentFactory.Instance, isFullTransfer: true))
            {
                using (var pngSaver = pngFileTypeRef.CreateSaver())
                {
                    pngSaver.Save(output, documentFileType, token.SaveOptions, progressCallback);
                }
            }
        }

        protected override void OnSave(Document document, Stream output, SaveConfigToken token, Surface scratchSurface, ProgressEventHandler progressCallback)
        {
            // Any token not created by this adapter fails this cast with InvalidCastException.
            var saveOptionsToTokenAdapter = (PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter)token;
            OnSave(document, output, saveOptionsToTokenAdapter, progressCallback);
        }

        void PaintDotNet.IFileType.Save(Document document, Stream output, IFileTypeSaveToken token, ProgressEventHandler progressCallback)
        {
            var saveOptionsToTokenAdapter = (PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter)token;
            // A null progress callback is replaced with a no-op handler before saving.
            OnSave(document, output, saveOptionsToTokenAdapter, progressCallback ?? new ProgressEventHandler((_, _) => { }));
        }

        public override SaveConfigWidget CreateSaveConfigWidget()
        {
            throw new NotImplementedException("Save configuration UI is not supported via IFileTypesService");
        }

        void IInternalImpl.InternalImplementationOnly()
        {
            throw new NotImplementedException();
        }

        Document PaintDotNet.IFileType.Load(Stream input)
        {
            return base.Load(input);
        }
    }
}
