/*
 * Detects one older build of ClusterClearEffect.dll and loads it with one of its assembly
 * references redirected. Matching uses the file name, a version ceiling, the title and the
 * description. OnLoad then swaps the System.ServiceModel reference for the compatibility assembly
 * before handing the rewritten bytes to the load context.
 */
using System;
using PaintDotNet.Runtime.Loader.Transforms;
using PaintDotNet.Mono.Cecil;
using System.Reflection;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Plugins.Compatibility;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class ClusterClearEffectShim
        : EffectPluginCompatibilityShim
    {
        public ClusterClearEffectShim()
            : base()
        {

        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("ClusterClearEffect.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version <= new Version(1, 0, 0, 0)
                    &&
                    string.Equals(
                        metadata.AssemblyDefinition?.TryGetAssemblyTitle(),
                        "ClusterClear Plugin for Paint.NET",
                        StringComparison.OrdinalIgnoreCase)
                    &&
                    string.Equals(
                        metadata.AssemblyDefinition?.TryGetAssemblyDescription(),
                        "Cluster Clear selected pixels",
                        StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // The reference is swapped for the simple name of the assembly that defines
            // Plugins.Compatibility.AssemblyServices. The ! asserts that GetName().Name is not
            // null.
            string newRef = typeof(PaintDotNet.Plugins.Compatibility.AssemblyServices).Assembly.GetName().Name!;
            // After loading, the plugin's System.ServiceModel type references resolve against that
            // assembly instead.
            ILTransformedRawAssembly ilTransformedRawAssembly = new(
                pluginAssemblyPath,
                [
                    new ReplaceAssemblyReferenceTransform("System.ServiceModel", newRef),
                ]);

            return loadContext.LoadFromRawAssembly(ilTransformedRawAssembly);
        }
    }
}
