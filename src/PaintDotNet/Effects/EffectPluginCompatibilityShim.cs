/*
 * Abstract effect plugin loader, constructed with false, that also answers
 * IPluginCompatibilityShim by passing the needs-shimming check on assembly metadata to the
 * subclass.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.Effects
{
    internal abstract class EffectPluginCompatibilityShim
        : EffectPluginLoader,
        IPluginCompatibilityShim
    {
        protected abstract bool OnCheckIfNeedsShimming(AssemblyMetadata metadata);

        protected EffectPluginCompatibilityShim()
            : base(false)
        {
        }

        public bool CheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            return this.OnCheckIfNeedsShimming(metadata);
        }
    }
}
