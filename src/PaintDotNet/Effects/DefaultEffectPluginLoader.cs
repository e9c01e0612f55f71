/*
 * Effect plugin loader that constructs its base loader with true and adds nothing else.
 */
namespace PaintDotNet.Effects
{
    internal sealed class DefaultEffectPluginLoader
        : EffectPluginLoader
    {
        public DefaultEffectPluginLoader()
            : base(true)
        {
        }
    }
}
