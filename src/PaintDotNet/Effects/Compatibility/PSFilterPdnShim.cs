using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class PSFilterPdnShim
    : EffectPluginCompatibilityShim
{
    public PSFilterPdnShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName!.Equals(
            "PSFilterPdn.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            // The description must equal the empty string exactly. A null from a missing
            // definition fails this test, as does any text, so a build with a non-empty
            // description is not shimmed.
            if (metadata.AssemblyName?.Version <= new Version(2, 0, 11, 0)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyProduct(),
                    "PSFilterPdn",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                    "Adobe® Photoshop®-compatible filter host plugin for Paint.NET",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyDescription(),
                    string.Empty,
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
        var assembly = new ILTransformedRawAssembly(
            pluginAssemblyPath,
            new BitmapLockBufferSizeUInt64ToUInt32Transform());
        return loadContext.LoadFromRawAssembly(assembly);
    }
}
