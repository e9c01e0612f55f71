/*
 * Adds a settings-token type parameter to the first-generation Effect base, with three
 * constructors that each pass their arguments unchanged to the Effect constructor of the same
 * shape.
 */
using System;
using System.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// A first-generation effect whose settings are a TToken; EffectConfigDialog&lt;TEffect, TToken&gt;
    /// pairs a dialog with it by this type. Obsolete as an error to construct, like Effect.
    /// </summary>
    public abstract class Effect<TToken>
        : Effect
        where TToken : EffectConfigToken
    {
        /// <summary>
        /// Being private protected, this constructor can only be called from derived classes in
        /// this assembly; the error-level Obsolete also makes each such call a compile error.
        /// </summary>
        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected Effect(string name, IBitmapSource image, string? submenuName, EffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// Same forwarding as above, but the icon comes as a System.Drawing.Image rather than an
        /// IBitmapSource.
        /// </summary>
        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected Effect(string name, Image image, string? submenuName, EffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// This overload takes no image at all.
        /// </summary>
        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected Effect(string name, string? submenuName, EffectOptions options)
            : base(name, submenuName, options)
        {
        }
    }
}
