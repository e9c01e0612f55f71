/*
 * Narrows the untyped GPU drawing effect to a specific config token type by casting the base token
 * and routing each new token through a typed hook before the base class handles it.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Gpu;
using System.Drawing;

namespace PaintDotNet.Effects.Gpu
{
    public abstract class GpuDrawingEffect<TToken>
        : GpuDrawingEffect,
          IEffect<TToken>
        where TToken : EffectConfigToken
    {
        protected GpuDrawingEffect(string name, IBitmapSource image, string submenuName, GpuDrawingEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected GpuDrawingEffect(string name, Image image, string submenuName, GpuDrawingEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected GpuDrawingEffect(string name, string submenuName, GpuDrawingEffectOptions options)
            : base(name, submenuName, options)
        {
        }

        /// <summary>
        /// The cast throws if the stored token is not a TToken.
        /// </summary>
        protected new TToken Token => (TToken)base.Token;

        protected sealed override void OnSetToken(EffectConfigToken newToken)
        {
            // Null is rejected only for configurable effects; otherwise null is cast and passed on
            // as a null TToken.
            if (Options.IsConfigurable)
            {
                Validate.IsNotNull(newToken, nameof(newToken));
            }

            // The typed hook runs before the base call.
            OnSetToken((TToken)newToken);
            base.OnSetToken(newToken);
        }

        protected virtual void OnSetToken(TToken newToken)
        {
        }
    }
}
