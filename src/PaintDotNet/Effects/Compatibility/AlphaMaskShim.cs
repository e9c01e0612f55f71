/*
 * Detects one older build of the AlphaMask.dll effect plugin and loads it with an IL rewrite
 * applied instead of loading the file as it is. OnCheckIfNeedsShimming first filters by file name,
 * then checks version, title and product. OnLoad only runs its transform for assemblies that pass
 * this check.
 */
using System;
using PaintDotNet.Runtime.Loader.Transforms;
using PaintDotNet.Mono.Cecil;
using System.Reflection;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class AlphaMaskShim
        : EffectPluginCompatibilityShim
    {
        public AlphaMaskShim()
            : base()
        {

        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("AlphaMask.dll", StringComparison.OrdinalIgnoreCase))
            {
                // All three conditions must hold. Version 2.0.3574.41943 matches but 2.0.3575.0
                // does not, and a missing title or product compares unequal, so the method returns
                // false.
                if (metadata.AssemblyName?.Version <= new Version(2, 0, 3574, 41943)
                    &&
                    string.Equals(
                        metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                        "Alpha Mask Plugin",
                        StringComparison.OrdinalIgnoreCase)
                    &&
                    string.Equals(
                        metadata.AssemblyDefinition?.TryGetAssemblyProduct(),
                        "Alpha Mask",
                        StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // The single transform targets the plugin's clipboard GetDataObject calls, and the
            // rewritten assembly is built from the file at pluginAssemblyPath.
            ILTransformedRawAssembly ilTransformedRawAssembly = new(
                pluginAssemblyPath,
                [
                    new FixClipboardGetDataObjectMethodTransform(),
                ]);

            return loadContext.LoadFromRawAssembly(ilTransformedRawAssembly);
        }
    }
}
