/*
 * Bundles what is needed to load one effect plugin assembly: its path, its metadata, the chosen
 * loader and whether a shared metadata load context may be used. GetLoadingPriority ranks
 * compatibility-shim loaders at 0 and all others at 1.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Runtime.Loader;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects
{
    [DebuggerDisplay("{" + nameof(AssemblyPath) + "}")]
    internal readonly struct EffectPluginInitContext
    {
        public string AssemblyPath { get; init; }

        public AssemblyMetadata Metadata { get; init; }

        public EffectPluginLoader Loader { get; init; }

        /// <summary>
        /// The constructor defaults this to true, but an instance made only with an object
        /// initializer, or with default, gets false.
        /// </summary>
        public bool AllowSharedMetadataLoadContext { get; init; }

        public EffectPluginInitContext(string assemblyPath, AssemblyMetadata metadata, EffectPluginLoader loader, bool allowSharedMetadataLoadContext = true)
        {
            this.AssemblyPath = assemblyPath;
            this.Metadata = metadata;
            this.Loader = loader;
            this.AllowSharedMetadataLoadContext = allowSharedMetadataLoadContext;
        }

        /// <summary>
        /// Gets the loading priority: 0 if the loader is a compatibility shim, otherwise 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetLoadingPriority()
        {
            return this.Loader is IPluginCompatibilityShim
                ? 0
                : 1;
        }
    }
}
