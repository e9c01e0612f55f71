/*
 * Generic wrapper layer that gives each wrapped file type a lazily created info object, plus
 * loader and saver objects that forward their work to loaders and savers of the inner file type.
 * TSelf is the concrete derived class, and the constructor checks this at run time so the
 * (TSelf)this casts in Info, CreateLoader and CreateSaver cannot fail. The info identifies a
 * wrapper by its name plus the inner file type's info. Creating an instance from that info hands
 * back another reference to the same wrapper, not a new object.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Describes a wrapper to the file type system; it keeps the wrapper both as a plain field used for
/// reads and as a separately created reference.
/// </summary>
internal sealed class FileTypeWrapperInfo<TFileTypeWrapper>
    : FileTypeInfoBase<FileTypeWrapperInfo<TFileTypeWrapper>>
    where TFileTypeWrapper : FileTypeWrapper<TFileTypeWrapper>
{
    private readonly TFileTypeWrapper fileType;
    private readonly IFileType fileTypeRef;

    public FileTypeWrapperInfo(TFileTypeWrapper fileType)
        : base(
              fileType.GetType(),
              fileType.Name,
              fileType.Options,
              PaintDotNet.PluginSupportInfo.GetPluginSupportInfo(fileType),
              fileType.IsBuiltIn)
    {
        this.fileType = fileType;
        this.fileTypeRef = ((IFileType)fileType).CreateRef();
    }

    /// <summary>
    /// Two infos are equal when the wrapper names match ordinally and the inner file types' infos
    /// are equal, so two different wrapper objects with the same name around the same inner type
    /// compare equal.
    /// </summary>
    protected override bool Equals(FileTypeWrapperInfo<TFileTypeWrapper> other)
    {
        return
            this.fileType.Name.Equals(other.fileType.Name, StringComparison.Ordinal) &&
            this.fileType.InnerFileType.Info.Equals(other.fileType.InnerFileType.Info);
    }

    /// <summary>
    /// Hashes the same two parts that Equals compares, using the same ordinal string comparison, so
    /// equal infos produce equal hashes.
    /// </summary>
    protected override int OnGetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            this.fileType.Name.GetHashCode(StringComparison.Ordinal),
            this.fileType.InnerFileType.Info.GetHashCode());
    }

    /// <summary>
    /// Whether the plugin is blocked is decided by the wrapped file type, not by the wrapper.
    /// </summary>
    public override PluginBlockReason PluginBlockReason => this.fileType.InnerFileType.Info.PluginBlockReason;

    /// <summary>
    /// Returns a new reference to the existing wrapper instead of constructing one, so every
    /// instance created from this info is the same object.
    /// </summary>
    public override IFileType CreateInstance() => ((IFileType)this.fileType).CreateRef();
}

internal class FileTypeWrapper<TSelf>
    : FileTypeWrapper
    where TSelf : FileTypeWrapper<TSelf>
{
    private FileTypeWrapperInfo<TSelf>? info;

    public FileTypeWrapper(
        IFileType innerFileType,
        string name,
        IFileTypeOptions options)
        : base(innerFileType, name, options)
    {
        // Rejects a derived class that names some other type as TSelf, e.g. class A :
        // FileTypeWrapper<B>; the casts to TSelf later in this class rely on this check.
        if (this is not TSelf)
        {
            throw new InvalidCastException(
                $"The derived class must be of type {typeof(TSelf).FullName.NotNull()}");
        }
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.info, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Built on first read and cached for later reads; Dispose releases the cached info.
    /// </summary>
    public override IFileTypeInfo Info => this.info ?? (this.info = new FileTypeWrapperInfo<TSelf>((TSelf)this));

    public override IFileTypeLoader CreateLoader()
    {
        return new LoaderWrapper((TSelf)this);
    }

    public override IFileTypeSaver CreateSaver()
    {
        return new SaverWrapper((TSelf)this);
    }

    /// <summary>
    /// Each loader wrapper creates one inner loader when it is constructed and sends every OnLoad
    /// to that loader.
    /// </summary>
    private sealed class LoaderWrapper
        : FileTypeLoader
    {
        private IFileTypeLoader? innerLoader;

        private TSelf FileType { get; }

        public LoaderWrapper(TSelf fileType)
            : base(fileType)
        {
            this.FileType = fileType;
            // The inner loader is created once per LoaderWrapper rather than once per load.
            this.innerLoader = this.FileType.InnerFileType.CreateLoader();
        }

        protected override IFileTypeDocument OnLoad(IFileTypeLoadContext context)
        {
            return this.innerLoader!.Load(context);
        }
    }

    private sealed class SaverWrapper
        : FileTypeSaver
    {
        private IFileTypeSaver? innerSaver;

        private TSelf FileType { get; }

        public SaverWrapper(TSelf fileType)
            : base(fileType)
        {
            this.FileType = fileType;
            this.innerSaver = this.FileType.InnerFileType.CreateSaver();
        }

        protected override void OnSave(IFileTypeSaveContext context)
        {
            // Unpacks the save context into the four arguments the inner saver's Save takes.
            this.innerSaver!.Save(
                context.Output,
                context.Document,
                context.Options,
                context.ProgressCallback);
        }

        protected override IFileTypeSaveOptions OnCreateDefaultSaveOptions()
        {
            return this.innerSaver!.CreateDefaultSaveOptions();
        }

        protected override IFileTypeSaveOptions OnCreateSaveOptionsForDocument(
            ICreateSaveOptionsForDocumentContext context)
        {
            return this.innerSaver!.CreateSaveOptionsForDocument(context);
        }

        protected override IFileTypeSaveOptionsControl OnCreateSaveOptionsControl()
        {
            return this.innerSaver!.CreateSaveOptionsControl();
        }
    }
}
