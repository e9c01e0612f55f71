/*
 * Exposes a BitmapEffect's token as the concrete TToken type. The base token callback is sealed,
 * so subclasses get the already-cast token through the typed OnSetToken overload.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Drawing;

namespace PaintDotNet.Effects
{
    public abstract class BitmapEffect<TToken>
        : BitmapEffect, IEffect<TToken>
        where TToken : EffectConfigToken
    {
        protected BitmapEffect(string name, IBitmapSource image, string? submenuName, BitmapEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected BitmapEffect(string name, Image? image, string? submenuName, BitmapEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected BitmapEffect(string name, string? submenuName, BitmapEffectOptions options)
            : base(name, submenuName, options)
        {
        }

        /// <summary>
        /// Only a cast over the base token: null stays null, and a token of another type throws
        /// InvalidCastException.
        /// </summary>
        protected new TToken Token => (TToken)base.Token;

        protected sealed override void OnSetToken(EffectConfigToken newToken)
        {
            // Null is rejected only for configurable effects.
            if (Options.IsConfigurable)
            {
                Validate.IsNotNull(newToken);
            }

            // The typed overload runs before base.OnSetToken, so subclass state is updated before
            // the base class reacts to the new token.
            this.OnSetToken((TToken)newToken);
            base.OnSetToken(newToken);
        }

        protected virtual void OnSetToken(TToken newToken)
        {
        }
    }
}
