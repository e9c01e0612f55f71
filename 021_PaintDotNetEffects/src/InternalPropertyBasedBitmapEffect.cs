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
            BitmapJalsaNexptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// Marks every subclass as a built-in effect.
        /// </summary>
        private protected override bool IsBuiltInEffect => true;
    }
}
