/*
 * Assembly loader that accepts only assemblies named with the prefix "OptionBasedLibrary v0."
 * (ignoring case) and versioned below 0.8. It loads them with their IL rewritten by three
 * compatibility transforms. A private constructor leaves Instance as the only object.
 */
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.AppModel.Compatibility;

internal sealed class OptionBasedLibraryAssemblyLoader
    : CachedRawAssemblyLoader
{
    public static IAssemblyLoader Instance { get; } = new OptionBasedLibraryAssemblyLoader();

    private OptionBasedLibraryAssemblyLoader()
    {
    }

    public override bool CanLoad(AssemblyName assemblyName)
    {
        // Example: version 0.7.5 passes and 0.8.0 does not; a null Version compares as lower than
        // 0.8, so it passes too.
        return
            assemblyName.Name is not null &&
            assemblyName.Name.StartsWith("OptionBasedLibrary v0.", StringComparison.OrdinalIgnoreCase) &&
            assemblyName.Version < new Version(0, 8);
    }

    protected override RawAssembly CreateRawAssembly(string assemblyPath)
    {
        return new ILTransformedRawAssembly(
            assemblyPath,
            [
                new WinFormsLegacyPatchTransform(),
                new FixAssemblyLocationPropertyNetFrameworkTransform(),
                new FixProcessStartMethodTransform(),
            ]);
    }
}
