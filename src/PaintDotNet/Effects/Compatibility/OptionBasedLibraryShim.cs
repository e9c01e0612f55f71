/*
 * Marks a plugin for shimming whenever the shared OptionBasedLibraryAssemblyLoader reports it can
 * load that assembly name; assemblies with no name never qualify.
 */
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class OptionBasedLibraryShim
    : EffectPluginCompatibilityShim
{
    public OptionBasedLibraryShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyName is null)
        {
            return false;
        }

        return AppModel.Compatibility.OptionBasedLibraryAssemblyLoader.Instance.CanLoad(metadata.AssemblyName);
    }
}
