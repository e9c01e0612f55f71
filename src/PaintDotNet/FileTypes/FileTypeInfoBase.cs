/*
 * Describes one plugin file type: its defining type, name, options, support info and whether it is
 * built in. Equality is funneled from object, IPluginInfo and IFileTypeInfo down to the derived
 * class's Equals(TSelf). Hashing always goes through OnGetHashCode, so the two abstract members
 * must agree. Extension lists and capability flags are read straight from the options object
 * stored at construction. A settings key made from the type name and the extensions is built on
 * first use and cached.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeInfoBase<TSelf>
    : RefTrackedObject,
    IFileTypeInfo,
    IFileTypeInfoOptionsCommon

    where TSelf : FileTypeInfoBase<TSelf>
{
    private string? optionsSerializationKey;
    private IFileTypeOptions options;

    protected abstract bool Equals(TSelf other);
    protected abstract int OnGetHashCode();

    public abstract IFileType CreateInstance();
    public abstract PluginBlockReason PluginBlockReason { get; }

    protected FileTypeInfoBase(
        Type fileTypeType,
        string name,
        IFileTypeOptions options,
        IPluginSupportInfo supportInfo,
        bool isBuiltIn)
    {
        this.Type = fileTypeType.NotNull();
        this.Name = name.NotNull();
        // Only the result of ToFrozen is kept, and every extension list and flag below is read
        // from it.
        this.options = options.ToFrozen();
        this.SupportInfo = supportInfo;
        this.IsBuiltIn = isBuiltIn;
    }

    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return this.Equals<IPluginInfo>(obj);
    }

    public bool Equals(IPluginInfo? other)
    {
        if (other is null)
        {
            return false;
        }

        // Gets an IFileTypeInfo view of a plugin of another kind, and the using frees it when the
        // comparison ends. With no view, the two objects are not equal.
        using var fileTypeInfoOther = other.TryCastOrCreateRef<IFileTypeInfo>();
        if (!fileTypeInfoOther.HasRef)
        {
            return false;
        }

        return this.Equals(fileTypeInfoOther.Ref);
    }

    public bool Equals(IFileTypeInfo? other)
    {
        // Unwraps the other object to its innermost ref first, so a wrapper around an equal TSelf
        // still compares equal. An object of any other class gives false.
        return other is not null && other.GetInnermostRef() is TSelf z && this.Equals(z);
    }

    /// <summary>
    /// Sealed so that every derived class hashes only through OnGetHashCode, which must agree with
    /// Equals(TSelf).
    /// </summary>
    public sealed override int GetHashCode()
    {
        return this.OnGetHashCode();
    }

    public PluginType PluginType => PluginType.FileType;
    public string Name { get; }
    public string AssemblyLocation => this.Type.Assembly.GetAssemblyLocation();
    public Type Type { get; }
    public IPluginSupportInfo SupportInfo { get; }
    public bool IsBuiltIn { get; }

    protected IFileTypeOptions Options => this.options;

    /// <summary>
    /// Built once, on first read, and the same string is returned after that.
    /// </summary>
    public string OptionsSerializationKey => this.optionsSerializationKey ??= this.CreateOptionsSerializationKey();

    private string CreateOptionsSerializationKey()
    {
        string fileTypeTypeName = this.Type.FullName.NotNull(); // use the type name without the assembly, since it could exist in any file location
        // The hash starts from the type name, then folds in each load extension and then each save
        // extension, in list order. Reordering or changing the extensions generally gives a
        // different key.
        int extensionsHashCode = HashCodeUtil.CreateHashCodeDeterministicIgnoreCase(fileTypeTypeName);

        foreach (string loadExtension in this.LoadExtensions)
        {
            int hashCode = HashCodeUtil.CreateHashCodeDeterministicIgnoreCase(loadExtension);
            extensionsHashCode = HashCodeUtil.CombineHashCodesDeterministic(extensionsHashCode, hashCode);
        }

        foreach (string saveExtension in this.SaveExtensions)
        {
            int hashCode = HashCodeUtil.CreateHashCodeDeterministicIgnoreCase(saveExtension);
            extensionsHashCode = HashCodeUtil.CombineHashCodesDeterministic(extensionsHashCode, hashCode);
        }

        // The uint cast makes a negative hash print as exactly eight hex digits: a hash of -1
        // gives "Name.0xFFFFFFFF".
        return $"{fileTypeTypeName}.0x{(uint)extensionsHashCode:X8}";
    }

    public IReadOnlyList<string> LoadExtensions => this.options.LoadExtensions;

    public IReadOnlyList<string> SaveExtensions => this.options.SaveExtensions;

    public bool IsSavingConfigurable => this.options.IsSavingConfigurable;

    public bool SupportsSavingLayers => this.options.SupportsSavingLayers;

    public bool SupportsCancellationExceptions => this.options.SupportsCancellationExceptions;
}
