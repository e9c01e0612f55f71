/*
 * Pairs a device effect with the transform node built for it and controls which of the two it
 * disposes. The effect is disposed only when ownership was taken; otherwise the reference is just
 * dropped. DetachTransformAndDispose hands the transform to the caller and disposes the rest.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class EffectTransform<TEffect>
        : RefTrackedObject, IEffectTransform
        where TEffect : DeviceEffect
    {
        private TEffect? effect;
        private IDeviceEffect? effectRef;
        private ITransformNode? transform;
        private bool ownsEffect;

        /// <summary>
        /// Gets a device effect context from the effect's own factory and passes it, with the
        /// ownership flag, to the other constructor.
        /// </summary>
        public EffectTransform(TEffect effect, bool takeOwnershipOfEffect = true)
            : this(effect.EffectFactory.CastOrCreateRef<IDeviceEffectContext>(), effect, takeOwnershipOfEffect)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (ownsEffect)
            {
                DisposableUtil.Free(ref effect, disposing);
            }
            else
            {
                effect = null;
            }

            DisposableUtil.Free(ref effectRef, disposing);
            DisposableUtil.Free(ref transform, disposing);

            base.Dispose(disposing);
        }

        public ITransformNode DetachTransformAndDispose()
        {
            var detachedTransform = transform;
            // Clearing the field first keeps Dispose from freeing the transform that the caller
            // now owns.
            transform = null;
            Dispose();
            return detachedTransform!;
        }

        public TEffect Effect => effect!;
        IDeviceEffect IEffectTransform.Effect => Effect;
        public ITransformNode Transform => transform!;
    }
}
