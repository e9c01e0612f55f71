using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Diagnostics;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Extensibility;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System.Collections.Frozen;
using System.Drawing;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The base type for GPU effects that use a strongly typed configuration token.
    /// </summary>
    /// <typeparam name="TToken">The type of the effect configuration token.</typeparam>
    public abstract class GpuEffect<TToken> : GpuEffect2, IEffect<TToken>
        where TToken : EffectConfigToken
    {
        /// <summary>
        /// Initializes a new instance of the effect with an image source as its icon.
        /// </summary>
        protected GpuEffect(string name, IBitmapSource image, string submenuName, GpuEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// Initializes a new instance of the effect with an image as its icon.
        /// </summary>
        protected GpuEffect(string name, Image image, string submenuName, GpuEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// Initializes a new instance of the effect without an icon.
        /// </summary>
        protected GpuEffect(string name, string submenuName, GpuEffectOptions options)
            : base(name, submenuName, options)
        {
        }

        /// <summary>
        /// Gets the current effect configuration token.
        /// </summary>
        protected new TToken? Token => (TToken?)base.Token;

        /// <inheritdoc/>
        protected sealed override void OnSetToken(EffectConfigToken newToken)
        {
            // A null token is rejected only when the options say the effect is configurable; a
            // non-configurable effect may receive null and passes it through.
            if (Options.IsConfigurable)
            {
                Validate.IsNotNull(newToken);
            }

            // The typed hook runs before the base handler, so a derived class sees the new token
            // before base processing of it. The cast throws if the token is not a TToken.
            this.OnSetToken((TToken?)newToken);

            // The base handler still gets the untyped token, so anything the base class does on a
            // token change keeps happening after the typed hook.
            base.OnSetToken(newToken);
        }

        /// <summary>
        /// Called when a new configuration token has been set.
        /// </summary>
        /// <param name="newToken">The new configuration token.</param>
        protected virtual void OnSetToken(TToken? newToken)
        {
        }
    }
}
