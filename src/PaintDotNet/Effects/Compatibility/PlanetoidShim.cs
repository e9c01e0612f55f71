using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;
using PaintDotNet.Mono.Cecil;

namespace PaintDotNet.Effects.Compatibility;

/// <summary>
/// Applies the same Process.Start rewrite as the other shims to Planetoid builds up to 1.0.4.0.
/// </summary>
internal sealed class PlanetoidShim
    : EffectPluginCompatibilityShim
{
    public PlanetoidShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName!.Equals(
            "Planetoid.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            if (metadata.AssemblyName?.Version <= new Version(1, 0, 4, 0)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                    "Planetoid by Nemo Exemplum, PixelSmith & user_4711",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCompany(),
                    "Alex Sample (Nemo Exemplum), Chris Example (PixelSmith) & Jordan Placeholder (user_4711)",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCopyright(),
                    "© 2017 Alex Sample, Chris Example & Jordan Placeholder",
                    StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    protected override Assembly OnLoad(
        ILoadContext loadContext,
        string pluginAssemblyPath)
    {
        // The transform runs on raw assembly bytes, so it must finish before the load context sees
        // the assembly.
        var assembly = new ILTransformedRawAssembly(
            pluginAssemblyPath,
            new FixProcessStartMethodTransform());
        return loadContext.LoadFromRawAssembly(assembly);
    }
}
