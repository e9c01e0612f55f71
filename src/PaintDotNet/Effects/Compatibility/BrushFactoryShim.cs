using PaintDotNet.Mono.Cecil;
using PaintDotNet.Plugins.Compatibility;
using PaintDotNet.Runtime.Loader.Transforms;
using PaintDotNet.Runtime.Loader;
using System.Reflection;
using System;

namespace PaintDotNet.Effects.Compatibility
{
    /// <summary>
    /// Ensures compatibility with the BrushFactory plugin (BrushFactory.dll).
    /// </summary>
    /// <remarks>
    /// As of v5.0, in-process plugin model no longer supports assemblies
    /// that had a reference to System.Windows.Forms (System.Windows.Forms.dll)
    /// loaded (more accurately: if the assembly has a .NET reference to that file).
    ///
    /// There are two things that Paint.NET was doing before v5 that made this possible:
    /// 1) WinFormsCompatibility.Init() was called ahead of assembly load to create an anchor
    /// 2) Assemblies were loaded in the same default load context as System.Windows.Forms
    ///
    /// <para>
    /// These things are no longer done. This shim is here to bring compatibility back.
    /// </para>
    /// </remarks>
    internal sealed class BrushFactoryShim
        : EffectPluginCompatibilityShim
    {
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("BrushFactory.dll", StringComparison.OrdinalIgnoreCase)
                && metadata.AssemblyName?.Version < new Version(2, 0, 3)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "Brush Factory", StringComparison.OrdinalIgnoreCase)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Jordan Example", StringComparison.OrdinalIgnoreCase)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright © 2016 Jordan Example", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // The plugin is loaded from IL rewritten with the legacy WinForms patch instead of the
            // file on disk, so its outdated WinForms references can resolve in the given load
            // context.
            ILTransformedRawAssembly rawAssembly =
                new ILTransformedRawAssembly(
                    pluginAssemblyPath,
                    new WinFormsLegacyPatchTransform());

            return loadContext.LoadFromRawAssembly(rawAssembly);
        }
    }
}
