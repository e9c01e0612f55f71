/*
 * Matches one older build of an effect plugin by file name, version and three assembly attributes,
 * and loads a matching file with its IL rewritten by FixProcessStartMethodTransform. The check
 * reads metadata only. OnLoad reads the file from pluginAssemblyPath and returns the assembly that
 * the load context produces from the rewritten image.
 */
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;
using PaintDotNet.Mono.Cecil;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class MarkupRendererShim
    : EffectPluginCompatibilityShim
{
    public MarkupRendererShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName!.Equals(
            "MarkupRenderer.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            if (metadata.AssemblyName?.Version <= new Version(1, 0, 0, 0)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                    "Dr Alex's Markup Renderer",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCompany(),
                    "Alex Sample (aka Nemo Exemplum)",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyDescription(),
                    "Renders Markup to the Paint.NET canvas",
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
            new FixProcessStartMethodTransform());
        return loadContext.LoadFromRawAssembly(assembly);
    }
}
