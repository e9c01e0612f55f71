/*
 * Compatibility shim for one specific file-type plugin assembly. It claims an assembly only when
 * the file name, the version and three assembly attributes all match. A claimed assembly is not
 * loaded from disk as is. It is wrapped in a transformed raw assembly that applies the
 * synchronization-context instance-property transform, and that result is loaded into the supplied
 * load context.
 */
using Mono.Cecil;
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.Data.Compatibility
{
    internal sealed class PdfFileTypePluginShim
        : FileTypePluginCompatibilityShim
    {
        public PdfFileTypePluginShim()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            // The file name is compared without regard to case; every later check is reached only
            // if this one passes.
            if (metadata.AssemblyFileName.Equals("PdfFileType.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version <= new Version(1, 0, 0, 1))
                {
                    if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "PDF/AI File Type Plugin for Paint.NET", StringComparison.OrdinalIgnoreCase)
                        && (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Copyright © 2022 Lena Marsh", StringComparison.OrdinalIgnoreCase)
                            || string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Copyright © 2021 Lena Marsh", StringComparison.OrdinalIgnoreCase))
                        && (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright © 2022 Lena Marsh", StringComparison.OrdinalIgnoreCase)
                            || string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright © 2021 Lena Marsh", StringComparison.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // Applies the single transform to the assembly at pluginAssemblyPath, and the load
            // below uses this transformed image instead of the plain file.
            ILTransformedRawAssembly trAssembly = new ILTransformedRawAssembly(
                pluginAssemblyPath,
                new FixPdnSynchronizationContextInstancePropertyTransform());

            Assembly newAssembly = loadContext.LoadFromRawAssembly(trAssembly);
            return newAssembly;
        }
    }
}
