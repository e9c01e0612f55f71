using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using PaintDotNet.Rendering;
using System;
using System.Reflection;
using PaintDotNet.Mono.Cecil;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class SpacedTextShim
    : EffectPluginCompatibilityShim
{
    public SpacedTextShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName!.Equals(
            "SpacedTextPlugin.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            if (metadata.AssemblyName?.Version == new Version(2, 0, 0, 0)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                    "Paint.NET Spaced text plugin",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCompany(),
                    "Evenline",
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(
                    metadata.AssemblyDefinition?.TryGetAssemblyCopyright(),
                    "Copyright © Evenline 2017",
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
        // The target assembly name is read from typeof(RectInt32) at run time rather than fixed as
        // a string, so the detour follows whichever assembly defines RectInt32 in the running app.
        var assembly = new ILTransformedRawAssembly(
            pluginAssemblyPath,
            new DetourStaticMethodToStaticMethodTransform(
                "PaintDotNet.Base",
                "PaintDotNet.Drawing.RectangleExtensions",
                "ToRectInt32",
                "PaintDotNet.Base",
                "PaintDotNet.Rendering.RectInt32",
                true,
                typeof(RectInt32).Assembly.GetName().Name!,
                "PaintDotNet.Rendering.RectInt32",
                "op_Implicit"));
        return loadContext.LoadFromRawAssembly(assembly);
    }
}
