/*
 * Decides whether a plugin assembly is one particular PDF file-type build that needs patching, and
 * loads it in patched form. OnCheckIfNeedsShimming matches by file name, version and assembly
 * attributes. OnLoad then rewrites its IL with the fix before loading.
 */
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System.Reflection;

namespace PaintDotNet.FileTypes.Compatibility
{
    internal sealed class PdfFileTypePluginShim
        : FileTypePluginCompatibilityShim
    {
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            // The comparison ignores case, so "pdffiletype.dll" also matches.
            if (metadata.AssemblyFileName.Equals("PdfFileType.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version <= new Version(1, 0, 0, 1))
                {
                    var shouldPatch =
                        string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "PDF/AI File Type Plugin for Paint.NET", StringComparison.OrdinalIgnoreCase) &&
                        ( string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Copyright © 2022 Jane Sample", StringComparison.OrdinalIgnoreCase) ||
                          string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Copyright © 2021 Jane Sample", StringComparison.OrdinalIgnoreCase)) &&
                        ( string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright © 2022 Jane Sample", StringComparison.OrdinalIgnoreCase) ||
                          string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright © 2021 Jane Sample", StringComparison.OrdinalIgnoreCase));

                    if (shouldPatch)
                    {
                        return true;
                    }
                }
            }

            // Any other file name, a newer version or an attribute mismatch ends here, with no
            // shimming.
            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // The plugin is loaded from IL rewritten in memory, with the SynchronizationContext
            // instance property fix applied.
            var rawAssembly = new ILTransformedRawAssembly(
                pluginAssemblyPath,
                new FixPdnSynchronizationContextInstancePropertyTransform());

            return loadContext.LoadFromRawAssembly(rawAssembly);
        }
    }
}
