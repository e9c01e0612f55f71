/*
 * Base class for loaders that turn a stream into a file type document: subclasses implement OnLoad
 * and callers use Load. The stream overload fetches the document factory from the host services,
 * wraps it and the stream in a FileTypeLoadContext, and passes that to the context overload. The
 * context overload enforces single use and checks that OnLoad returned a document that is
 * non-null, not disposed and has at least one layer. The context is disposed after loading, while
 * the returned document belongs to the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes
{
    public abstract class FileTypeLoader
        : RefTrackedObject, IFileTypeLoader
    {
        private IFileType fileType;
        /// <summary>
        /// Set before OnLoad runs, so a second call throws even when the first call's OnLoad threw.
        /// </summary>
        private bool hasLoaded;

        protected abstract IFileTypeDocument OnLoad(IFileTypeLoadContext context);

        protected FileTypeLoader(IFileType fileType)
        {
            this.fileType = fileType.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.fileType, disposing);
            base.Dispose(disposing);
        }

        internal IFileType FileType => this.fileType;

        IFileType IFileTypeLoader.FileType => this.FileType;

        protected IFileTypeInfo Info => this.fileType.Info;

        protected IFileTypeServiceProvider Services => FileType.Host.Services;

        [return: NotNull]
        public IFileTypeDocument Load(Stream input)
        {
            var factory = this.Services.GetService<IFileTypeDocumentFactory>().NotNull("this.Services.GetService<IFileTypeDocumentFactory>()");
            // Disposing the context on return frees its factory reference; the document from
            // OnLoad is returned undisposed.
            using (var context = new FileTypeLoadContext(factory, input))
            {
                return this.Load(context);
            }
        }

        IFileTypeDocument IFileTypeLoader.Load(IFileTypeLoadContext context) => this.Load(context);

        internal IFileTypeDocument Load(IFileTypeLoadContext context)
        {
            using var systraceEvent = Systrace.BeginEvent($"{GetType().FullName.NotNull("GetType().FullName")}.Load");

            if (this.hasLoaded)
            {
                throw new InvalidOperationException("A IFileTypeLoader may only be used once");
            }

            this.hasLoaded = true;

            var document = this.OnLoad(context);

            if (document is null)
            {
                throw new InvalidOperationException("The document returned by OnLoad() may not be null");
            }

            if (document.IsDisposed)
            {
                throw new InvalidOperationException("The document returned by OnLoad() may not be disposed");
            }

            if (document.Layers.Count < 1)
            {
                throw new InvalidOperationException("The document must have at least 1 layer");
            }

            return document;
        }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }
}
