using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// A generic base class for the cases where you want an effect with a <see cref="EffectConfigToken"/> and GPU
    /// rendering.
    /// </summary>
    /// <typeparam name="TToken">The concrete type of <see cref="EffectConfigToken"/>.</typeparam>
    /// <remarks>
    /// This class represents a fully functional <see cref="IEffect{TToken}"/>.
    /// </remarks>
    public abstract partial class GpuImageEffect<TToken> : GpuImageEffect, IEffect<TToken>
        where TToken : EffectConfigToken
    {
        /// <inheritdoc cref="GpuImageEffect.GpuImageEffect(string, IBitmapSource, string, GpuImageEffectOptions)" />
        protected GpuImageEffect(
            string name,
            IBitmapSource image,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, image, submenuName, options)
        {

        }

        /// <inheritdoc cref="GpuImageEffect.GpuImageEffect(string, System.Drawing.Image, string, GpuImageEffectOptions)" />
        protected GpuImageEffect(
            string name,
            System.Drawing.Image image,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, image, submenuName, options)
        {

        }

        /// <inheritdoc cref="GpuImageEffect.GpuImageEffect(string, string, GpuImageEffectOptions)" />
        protected GpuImageEffect(
            string name,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, submenuName, options)
        {
        }

        /// <summary>
        /// Gets the current <see cref="EffectConfigToken"/>.
        /// </summary>
        protected new TToken Token => (TToken)base.Token;

        /// <summary>
        /// Called when the effect has its token configured or re-configured.
        /// </summary>
        /// <param name="newToken">The new token for this effect to use.</param>
        /// <remarks>
        /// The <paramref name="newToken" /> parameter will not be <see langword="null" /> if this effect is configured to use a
        /// <see cref="EffectConfigToken" />, which is the case when <see cref="IEffectOptions.IsConfigurable" /> is
        /// <see langword="true" />.
        /// </remarks>
        protected sealed override void OnSetToken(EffectConfigToken newToken)
        {
            // A null token is allowed only for effects that are not configurable; for configurable
            // ones a missing token is a contract violation and is caught here before the cast.
            if (Options.IsConfigurable)
            {
                // Throws when newToken is null, so the typed override below never sees null on a
                // configurable effect.
                newToken.IsNotNull();
            }

            // The typed hook runs before the base hook, so derived code sees the new token first;
            // the cast throws if the host passes a token of another type than TToken.
            this.OnSetToken((TToken)newToken);
            // Still forwards to the base class so its own token bookkeeping runs after the typed
            // hook.
            base.OnSetToken(newToken);
        }

        /// <summary>
        /// Empty by default; overriding is optional and base behaviour never depends on it.
        /// </summary>
        protected virtual void OnSetToken(TToken newToken)
        {

        }

        /// <summary>
        /// Called when the effect is asked whether two tokens are different.
        /// </summary>
        /// <param name="oldToken">The old token being replaced.</param>
        /// <param name="newToken">The new token that was recently configured into the effect.</param>
        /// <returns>A value indicating whether the effect's output needs to be re-rendered.</returns>
        protected sealed override InspectTokenAction OnInspectTokenChanges(EffectConfigToken oldToken, EffectConfigToken newToken)
        {
            // Both tokens are cast to TToken, so a token of another type throws
            // InvalidCastException here instead of reaching the typed override.
            return OnInspectTokenChanges((TToken)oldToken, (TToken)newToken);
        }

        /// <summary>
        /// Called when the effect is asked whether two tokens are different.
        /// </summary>
        /// <param name="oldToken">The old token being replaced.</param>
        /// <param name="newToken">The new token that was recently configured into the effect.</param>
        /// <returns>A value indicating whether the effect's output needs to be re-rendered.</returns>
        protected virtual InspectTokenAction OnInspectTokenChanges(TToken oldToken, TToken newToken)
        {
            // Defers to the untyped base decision, so unless overridden the typed override changes
            // nothing about when re-rendering happens.
            return base.OnInspectTokenChanges(oldToken, newToken);
        }
    }
}
