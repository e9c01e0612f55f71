using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class PyrochildGradientMappingShim
    : EffectPluginCompatibilityShim
{
    public PyrochildGradientMappingShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName!.Equals(
            "Gradient Mapping.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            // Versions compare field by field, so 4.0.6547.33962 matches while 4.0.6548.0 does
            // not. A null AssemblyName makes the comparison false.
            if (metadata.AssemblyName?.Version <= new Version(4, 0, 6547, 33963)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                    "Gradient Mapping",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCompany(),
                    "Taylor Demo, a.k.a. emberkid",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCopyright(),
                    "Copyright © 2007, 2017 Taylor Demo",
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
        // This is the only transform applied to the plugin's IL; the rest of the file is loaded
        // unchanged through the same raw-assembly path as the other shims.
        var assembly = new ILTransformedRawAssembly(
            pluginAssemblyPath,
            new DetourAppDomainAddAssemblyResolveEventToNoOpTransform());

        return loadContext.LoadFromRawAssembly(assembly);
    }
}
