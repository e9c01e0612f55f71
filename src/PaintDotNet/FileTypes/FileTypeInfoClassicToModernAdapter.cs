/*
 * Presents a classic PaintDotNet.FileType as a modern file type info. The base constructor
 * receives the classic type's runtime type, name, converted options, plugin support info and
 * built-in flag. The host and the classic instance are kept so that CreateInstance can build a
 * FileTypeClassicToModernAdapter around them. Equality and hash code come only from the wrapped
 * classic instance.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeInfoClassicToModernAdapter
    : FileTypeInfoBase<
        FileTypeInfoClassicToModernAdapter>
{
    private readonly IFileTypeHost hostModern;
    private readonly PaintDotNet.FileType fileTypeClassic;

    public FileTypeInfoClassicToModernAdapter(
        IFileTypeHost hostModern,
        PaintDotNet.FileType fileTypeClassic)
        : base(
            fileTypeClassic.GetType(),
            fileTypeClassic.Name,
            fileTypeClassic.CreateModernFileTypeOptions(),
            PluginSupportInfo.GetPluginSupportInfo(fileTypeClassic),
            FileTypeHelpers.IsBuiltInFileType(fileTypeClassic))
    {
        this.hostModern = hostModern;
        this.fileTypeClassic = fileTypeClassic;
    }

    /// <summary>
    /// Two adapters are equal when their classic file types are equal, even if they hold different
    /// hosts.
    /// </summary>
    protected override bool Equals(FileTypeInfoClassicToModernAdapter other)
    {
        return this.fileTypeClassic.Equals(other.fileTypeClassic);
    }

    protected override int OnGetHashCode()
    {
        return this.fileTypeClassic.GetHashCode();
    }

    public override PluginBlockReason PluginBlockReason => fileTypeClassic.PluginBlockReason;

    public override IFileType CreateInstance()
    {
        return new FileTypeClassicToModernAdapter(hostModern, fileTypeClassic, this);
    }
}
