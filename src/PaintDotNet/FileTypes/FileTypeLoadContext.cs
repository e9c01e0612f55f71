/*
 * Bundles the input stream, a document factory and a property bag for save-option metadata into
 * the context a loader reads during a load. The constructor takes its own reference to the factory
 * and Dispose frees it, so the context must be disposed once loading ends.
 */
using System;
using System.IO;

namespace PaintDotNet.FileTypes
{
    internal class FileTypeLoadContext
        : Disposable, IFileTypeLoadContext, IFileTypeLoadContext1
    {
        private IFileTypeDocumentFactory factory;

        public FileTypeLoadContext(IFileTypeDocumentFactory factory, Stream input)
            : this(factory, input,
                new FileTypePropertyBag())
        {
        }

        protected FileTypeLoadContext(IFileTypeDocumentFactory factory, Stream input, IFileTypePropertyBag metadataForSaveOptions)
        {
            // This is the reference freed in Dispose, separate from whatever reference the caller
            // holds.
            this.factory = factory.CreateRef();
            this.Input = input.NotNull(nameof(input));
            this.MetadataForSaveOptions = metadataForSaveOptions;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.factory, disposing);
            base.Dispose(disposing);
        }

        public IFileTypeDocumentFactory Factory => this.factory;

        public Stream Input { get; }

        public IFileTypePropertyBag MetadataForSaveOptions { get; }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }
}
