/*
 * Wraps a blocked file type so it still shows the wrapped type's host and built-in flag, but with
 * its own info built from the block reason. Every attempt to create a loader, saver, save options
 * or options control throws a BlockedPluginException carrying that reason. The wrapper takes its
 * own reference to the wrapped type and frees it, together with the cached info, on dispose.
 */
using PaintDotNet.AppModel;

namespace PaintDotNet.FileTypes;

internal sealed class SoftBlockedFileType(
    IFileType blockedFileType,
    PluginBlockReason blockReason,
    PaintDotNet.IPluginSupportInfo? alternateSupportInfo = null) 
        : RefTrackedObject,
          IFileType,
          IPluginSupportInfoProvider
{
    private IFileType? blockedFileType = blockedFileType.CreateRef();
    private readonly PluginBlockReason blockReason = blockReason;
    private readonly PaintDotNet.IPluginSupportInfo? alternateSupportInfo = alternateSupportInfo;
    private SoftBlockedFileTypeInfo? info;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.blockedFileType, disposing);
        DisposableUtil.Free(ref this.info, disposing);
        base.Dispose(disposing);
    }

    internal Exception CreateException() => new BlockedPluginException(this.blockReason);

    internal IFileTypeHost Host => this.blockedFileType!.Host;

    IFileTypeHost IFileType.Host => this.Host;

    internal IFileType BlockedFileType => this.blockedFileType!;

    public bool IsBuiltIn => this.blockedFileType!.IsBuiltIn;

    public IFileTypeInfo Info
    {
        get
        {
            // The info is built on first read and then reused, and it is given this wrapper and
            // the block reason.
            return this.info ??= new SoftBlockedFileTypeInfo(this, this.blockReason);
        }
    }

    public PaintDotNet.IPluginSupportInfo GetPluginSupportInfo()
    {
        // Support info passed to the constructor takes precedence over the wrapped type's own.
        return this.alternateSupportInfo ?? PluginSupportInfo.GetPluginSupportInfo(blockedFileType);
    }

    /// <summary>
    /// Each call builds and throws a new exception.
    /// </summary>
    public IFileTypeLoader CreateLoader() => throw this.CreateException();

    public IFileTypeSaver CreateSaver() => throw this.CreateException();

    public IFileTypeSaveOptions CreateDefaultSaveOptions() => throw this.CreateException();

    public IFileTypeSaveOptionsControl CreateSaveOptionsControl() => throw this.CreateException();

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
