/*
 * Decides whether a plugin assembly is one older build of a particular effect and, if so, loads it
 * with its IL rewritten by BitmapLockBufferSizeUInt64ToUInt32Transform. OnCheckIfNeedsShimming
 * filters first by file name, then by version and three assembly attributes. OnLoad wraps the file
 * in a transformed raw assembly and loads that into the given context.
 */
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class GmicEffectShim
    : EffectPluginCompatibilityShim
{
    public GmicEffectShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName!.Equals(
            "gmic.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            if (metadata.AssemblyName?.Version <= new Version(3, 7, 3, 0)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyProduct(),
                    "GmicEffect",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                    "An Effect plugin that integrates G'MIC-Qt into Paint.NET",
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
