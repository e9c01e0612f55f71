/*
 * Describes a file type whose underlying plugin file type is blocked, taking type, name, options
 * and support info from the blocked type while adding a block reason. Equality and hashing both
 * use the blocked type's info plus that reason, so they stay consistent.
 */
using System;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal sealed class SoftBlockedFileTypeInfo : FileTypeInfoBase<SoftBlockedFileTypeInfo>
{
    private readonly SoftBlockedFileType softBlockedFileType;
    private readonly IFileType softBlockedFileTypeRef;
    private readonly PluginBlockReason blockReason;

    public SoftBlockedFileTypeInfo(SoftBlockedFileType softBlockedFileType, PluginBlockReason blockReason)
        : base(
              softBlockedFileType.BlockedFileType.Info.Type, 
              softBlockedFileType.BlockedFileType.Info.Name, 
              softBlockedFileType.BlockedFileType.Info.CreateFileTypeOptions(),
              softBlockedFileType.GetPluginSupportInfo(),
              softBlockedFileType.IsBuiltIn)
    {
        this.softBlockedFileType = softBlockedFileType;
        // Taken once here, so each CreateInstance call can derive a new reference from it.
        this.softBlockedFileTypeRef = softBlockedFileType.CreateRef<IFileType>();
        this.blockReason = blockReason;
    }

    protected override bool Equals(SoftBlockedFileTypeInfo other)
    {
        // The wrapper objects themselves are not compared, only the blocked type's info and the
        // reason.
        return this.softBlockedFileType.BlockedFileType.Info.Equals(other.softBlockedFileType.BlockedFileType.Info)
            && this.blockReason == other.blockReason;
    }

    protected override int OnGetHashCode()
    {
        // Uses the same two parts as Equals.
        return HashCodeUtil.CombineHashCodes(this.softBlockedFileType.BlockedFileType.Info.GetHashCode(), (int)this.blockReason);
    }

    public override PluginBlockReason PluginBlockReason => this.blockReason;

    public override IFileType CreateInstance() => this.softBlockedFileTypeRef.CreateRef();
}
