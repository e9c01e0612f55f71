using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Describes a FileType for the base info class and holds a reference to it for as long as this
/// info object lives. Equality and hashing use the same three fields, the runtime type, name and
/// options, so equal infos always produce equal hashes.
/// </summary>
internal sealed class FileTypeInfo
    : FileTypeInfoBase<FileTypeInfo>
{
    private readonly FileType fileType;

    private IFileType? fileTypeRef;

    public FileTypeInfo(FileType fileType)
        : base(
            fileType.GetType(),
            fileType.Name,
            fileType.Options,
            PluginSupportInfo.GetPluginSupportInfo(fileType),
            fileType.IsBuiltIn)
    {
        this.fileType = fileType;
        this.fileTypeRef = fileType.CreateRef<IFileType>();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.fileTypeRef, disposing);

        base.Dispose(disposing);
    }

    protected override bool Equals(FileTypeInfo? other)
    {
        return
            this.Type == other.Type &&
            this.Name.Equals(other.Name, StringComparison.Ordinal) &&
            this.Options.Equals(other.Options);
    }

    protected override int OnGetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            this.Type.GetHashCode(),
            this.Name.GetHashCode(StringComparison.Ordinal),
            this.Options.GetHashCode());
    }

    /// <summary>
    /// This kind of info never reports a plugin block.
    /// </summary>
    public override PluginBlockReason PluginBlockReason => PluginBlockReason.None;

    public override IFileType CreateInstance()
    {
        // Each call hands out a new reference taken from the held one; the caller owns the
        // returned reference.
        return this.fileTypeRef.CreateRef();
    }
}
