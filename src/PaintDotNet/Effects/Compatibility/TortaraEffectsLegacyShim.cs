using System;
using System.Reflection;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class TortaraEffectsAssemblyLoader
        : CachedRawAssemblyLoader
    {
        private TortaraEffectsAssemblyLoader()
            : base()
        {
        }

        /// <summary>
        /// The single shared instance; TortaraEffectsShim calls it for detection.
        /// </summary>
        public static IAssemblyLoader Instance { get; } = new TortaraEffectsAssemblyLoader();

        public override bool CanLoad(AssemblyName assemblyName)
        {
            // A null name is rejected; the name is compared case-insensitively.
            return assemblyName.Name is not null
                && assemblyName.Name.Equals("Tortara.PaintDotNetEffects", StringComparison.OrdinalIgnoreCase)
                && assemblyName.Version <= new Version(3, 8, 0, 0);
        }

        protected override RawAssembly CreateRawAssembly(string assemblyPath)
        {
            return new ILTransformedRawAssembly(
                assemblyPath,
                new FixProcessStartMethodTransform());
        }
    }

    internal sealed class TortaraEffectsShim
        : EffectPluginCompatibilityShim
    {
        public TortaraEffectsShim()
            : base()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            // Metadata without an assembly name is never shimmed.
            if (metadata.AssemblyName is not null)
            {
                return TortaraEffectsAssemblyLoader.Instance.CanLoad(metadata.AssemblyName);
            }
            else
            {
                return false;
            }
        }
    }
}
