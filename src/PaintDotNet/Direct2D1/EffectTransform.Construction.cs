using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1
{
    partial class EffectTransform<TEffect>
    {
        /// <summary>
        /// Wraps the effect in a transform node of the effect context. The transform holds its own
        /// reference to the effect for as long as the node lives, whether or not it owns the effect.
        /// The handle to the effect context is released once the node is made.
        /// </summary>
        private EffectTransform(RefHandle<IDeviceEffectContext> effectContext, TEffect effect, bool takeOwnershipOfEffect)
        {
            try
            {
                ArgumentNullException.ThrowIfNull(effect);
                IDeviceEffectContext context = effectContext.Ref
                    ?? throw new ArgumentException("the effect was not made by an effect context", nameof(effect));

                this.effect = effect;
                this.ownsEffect = takeOwnershipOfEffect;
                this.effectRef = effect.CreateRef<IDeviceEffect>();
                this.transform = context.CreateTransformNodeFromEffect(this.effectRef);
            }
            finally
            {
                effectContext.Dispose();
            }
        }
    }
}
