/*
 * Base for a file type that presents another file type under its own name and options, while
 * built-in status, host and plugin support information all come from the wrapped instance. The
 * constructor takes its own reference to the inner file type, and Dispose releases it before the
 * base disposal runs. Derived classes supply Info, the loader and the saver.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeWrapper
    : RefTrackedObject, IFileType, IFileTypeWrapper, IPluginSupportInfoProvider
{
    /// <summary>
    /// Nullable so DisposableUtil.Free can take it by ref in Dispose; InnerFileType reads it with
    /// the null-forgiving operator and does no check of its own.
    /// </summary>
    private IFileType? innerFileType;
    private readonly string name;
    private readonly IFileTypeOptions options;

    public IFileType InnerFileType => this.innerFileType!;

    public abstract IFileTypeInfo Info { get; }

    public IFileTypeOptions Options => this.options;

    public string Name => this.name;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.innerFileType, disposing);
        base.Dispose(disposing);
    }

    internal virtual bool IsBuiltIn => this.InnerFileType.IsBuiltIn;
    bool IFileType.IsBuiltIn => this.IsBuiltIn;

    internal IFileTypeHost Host => this.InnerFileType.Host;
    IFileTypeHost IFileType.Host => this.Host;

    public abstract IFileTypeLoader CreateLoader();

    public abstract IFileTypeSaver CreateSaver();

    public IPluginSupportInfo GetPluginSupportInfo() =>
        PaintDotNet.PluginSupportInfo.GetPluginSupportInfo(this.InnerFileType);

    protected FileTypeWrapper(
        IFileType innerFileType,
        string name,
        IFileTypeOptions options)
    {
        // The wrapper holds a separate reference, which Dispose frees, so the reference the caller
        // passed in stays the caller's to release.
        this.innerFileType = innerFileType.CreateRef();
        this.name = name;
        this.options = options.ToFrozen();
    }
}
