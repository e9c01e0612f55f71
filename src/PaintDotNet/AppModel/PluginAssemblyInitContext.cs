/*
 * Carries what is needed to initialize one plugin assembly: its info, metadata, loader and whether
 * a shared metadata load context is allowed. It also ranks the assembly's loading priority from
 * its install category and loader.
 */
using PaintDotNet.Runtime.Loader;
using System.Diagnostics;
using System.Reflection;

namespace PaintDotNet.AppModel;

[DebuggerDisplay("{Info.Path}")]
internal record PluginAssemblyInitContext
{
    public PluginAssemblyInfo Info { get; init; }

    public AssemblyMetadata Metadata { get; init; }

    public IPluginLoader Loader { get; init; }

    public bool AllowSharedMetadataLoadContext { get; init; }

    public PluginAssemblyInitContext(
        PluginAssemblyInfo info,
        AssemblyMetadata metadata,
        IPluginLoader loader,
        bool allowSharedMetadataLoadContext = true)
    {
        this.Info = info;
        this.Metadata = metadata;
        this.Loader = loader.NotNull();
        this.AllowSharedMetadataLoadContext = allowSharedMetadataLoadContext;
    }

    public virtual int GetLoadingPriority()
    {
        // BuiltIn gives 0 and Normal gives 1. Any other category gives 2 when the loader is an
        // IPluginCompatibilityShim, otherwise 3.
        return Info.InstallCategory switch
        {
            PluginInstallCategory.BuiltIn => 0,
            PluginInstallCategory.Normal => 1,
            _ => Loader is IPluginCompatibilityShim ? 2 : 3,
        };
    }
}
