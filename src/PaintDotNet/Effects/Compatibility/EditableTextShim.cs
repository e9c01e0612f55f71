using PaintDotNet.Mono.Cecil;
using PaintDotNet.Plugins.Compatibility;
using PaintDotNet.Runtime.Loader.Transforms;
using PaintDotNet.Runtime.Loader;
using System.Reflection;
using System;

namespace PaintDotNet.Effects.Compatibility
{
    /// <summary>
    /// Ensures compatibility with the "Editable text" plugin (EditableText.dll).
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
    internal sealed class EditableTextShim
        : EffectPluginCompatibilityShim
    {
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("EditableText.dll", StringComparison.OrdinalIgnoreCase)
                && metadata.AssemblyName?.Version <= new Version(1, 0, 1, 0)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "EditableText", StringComparison.OrdinalIgnoreCase)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Sam Sample", StringComparison.OrdinalIgnoreCase)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright © Sam Sample 2009", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // Loads the rewritten IL through the load context rather than the original file, so
            // the outdated WinForms references are patched before the assembly is loaded.
            ILTransformedRawAssembly rawAssembly =
                new ILTransformedRawAssembly(
                    pluginAssemblyPath,
                    new WinFormsLegacyPatchTransform());

            return loadContext.LoadFromRawAssembly(rawAssembly);
        }
    }
}
