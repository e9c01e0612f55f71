/*
 * Assembly loader that accepts only assemblies whose name has a fixed prefix and whose version is
 * below 0.8. It loads them through three IL transforms applied to the raw assembly, with results
 * cached by its base class.
 */
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.AppModel.Compatibility;

internal sealed class OptionBasedLibraryAssemblyLoader
    : CachedRawAssemblyLoader
{
    /// <summary>
    /// The private constructor means the shared Instance is the only one.
    /// </summary>
    private OptionBasedLibraryAssemblyLoader()
    {
    }

    public static IAssemblyLoader Instance { get; } = new OptionBasedLibraryAssemblyLoader();

    public override bool CanLoad(AssemblyName assemblyName)
    {
        // The null check runs first so StartsWith is never called on a null name, and the prefix
        // match ignores case.
        return
            assemblyName.Name != null &&
            assemblyName.Name.StartsWith("OptionBasedLibrary v0.", StringComparison.OrdinalIgnoreCase) &&
            assemblyName.Version! < new Version(0, 8);
    }

    protected override RawAssembly CreateRawAssembly(string assemblyPath)
    {
        return
            new ILTransformedRawAssembly(
                assemblyPath,
                [
                    new WinFormsLegacyPatchTransform(),
                    new FixAssemblyLocationPropertyNetFrameworkTransform(),
                    new FixProcessStartMethodTransform(),
                ]);
    }
}
