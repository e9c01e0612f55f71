using System.Drawing;

namespace PaintDotNet.Effects
{
    internal abstract class InternalPropertyBasedBitmapEffect
        : PropertyBasedBitmapEffect
    {
        protected InternalPropertyBasedBitmapEffect(
            string name,
            Image image,
            string submenuName,
            BitmapEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// For the built-in effects whose classes give no info of their own (QuantizeDitherEffect):
        /// no image, and the name falls back to the class's name (EffectBase). They have settings,
        /// so they are configurable: the menus open the dialog of their properties.
        /// </summary>
        protected InternalPropertyBasedBitmapEffect()
            : this(null!, null!, null!, BitmapEffectOptionsFactory.Create() with { IsConfigurable = true })
        {
        }

        /// <summary>
        /// Marks every subclass as a built-in effect.
        /// </summary>
        private protected override bool IsBuiltInEffect => true;
    }
}
