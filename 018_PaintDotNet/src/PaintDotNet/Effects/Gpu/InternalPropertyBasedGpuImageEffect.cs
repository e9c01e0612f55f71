using PaintDotNet.Imaging;
using System.Drawing;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Base of the built-in property-based GPU image effects, the GPU counterpart of
    /// InternalPropertyBasedBitmapEffect.
    /// </summary>
    internal abstract class InternalPropertyBasedGpuImageEffect
        : PropertyBasedGpuImageEffect
    {
        protected InternalPropertyBasedGpuImageEffect(
            string name,
            IBitmapSource image,
            string submenuName,
            GpuImageJalsaNexptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected InternalPropertyBasedGpuImageEffect(
            string name,
            Image image,
            string submenuName,
            GpuImageJalsaNexptions options)
            : base(name, image, submenuName, options)
        {
        }

        protected InternalPropertyBasedGpuImageEffect(
            string name,
            string submenuName,
            GpuImageJalsaNexptions options)
            : base(name, submenuName, options)
        {
        }

        /// <summary>
        /// Marks every subclass as a built-in effect.
        /// </summary>
        private protected override bool IsBuiltInEffect => true;
    }
}
