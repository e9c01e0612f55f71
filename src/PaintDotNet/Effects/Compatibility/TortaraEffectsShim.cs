/*
 * Recognises old builds of one effect assembly by simple name and a version cap, and supplies a
 * loader that rewrites them with the process-start transform. The shim's check calls the loader's
 * CanLoad, so detection and loading follow the same rule.
 */
using PaintDotNet.Runtime;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class TortaraEffectsAssemblyLoader
        : CachedRawAssemblyLoader
    {
        /// <summary>
        /// Single shared instance; the private constructor prevents others.
        /// </summary>
        public static IAssemblyLoader Instance { get; } = new TortaraEffectsAssemblyLoader();

        private TortaraEffectsAssemblyLoader() { }

        /// <summary>
        /// The name comparison ignores case. A null Version makes the lifted &lt;= false, so names
        /// without a version are refused.
        /// </summary>
        public override bool CanLoad(AssemblyName assemblyName)
        {
            return
                assemblyName.Name is not null &&
                assemblyName.Name.Equals("Tortara.PaintDotNetEffects", StringComparison.OrdinalIgnoreCase) &&
                assemblyName.Version <= new Version(3, 8, 0, 0);
        }

        /// <summary>
        /// Each raw assembly gets one transform, which rewrites process-start calls in the IL.
        /// </summary>
        protected override RawAssembly CreateRawAssembly(string assemblyPath)
        {
            return new ILTransformedRawAssembly(assemblyPath, new IILTransform[] { new FixProcessStartMethodTransform() });
        }
    }

    internal sealed class TortaraEffectsShim
        : EffectPluginCompatibilityShim
    {
        public TortaraEffectsShim()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            // CanLoad reads assemblyName.Name without a null check, so metadata lacking a name is
            // refused before the call.
            if (metadata.AssemblyName is null)
            {
                return false;
            }

            return TortaraEffectsAssemblyLoader.Instance.CanLoad(metadata.AssemblyName);
        }
    }
}
