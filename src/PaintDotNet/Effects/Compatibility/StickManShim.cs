/*
 * Recognizes builds up to 1.2.2.30005 of a particular effect plugin by file name, title, company
 * and description. A match is loaded with FixProcessStartMethodTransform applied to its IL,
 * through an ILTransformedRawAssembly handed to the supplied load context.
 */
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;
using PaintDotNet.Mono.Cecil;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class StickManShim
    : EffectPluginCompatibilityShim
{
    public StickManShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        // The file name must match ignoring case. AssemblyFileName is assumed non-null, because
        // the null-forgiving operator lets a null value throw here instead of returning false.
        if (metadata.AssemblyFileName!.Equals(
            "Stickman.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            if (metadata.AssemblyName?.Version <= new Version(1, 2, 2, 30005)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                    "StickMan",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCompany(),
                    "Alex Sample (aka Nemo Exemplum)",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyDescription(),
                    "Renders stick figures with movable body parts.",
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
