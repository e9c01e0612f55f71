/*
 * Extends DrawingContext1 with the version-2 device context. The blend mode and image-source
 * creation are forwarded to a held IDeviceContext2, and the base class keeps the version-1 holder.
 * Disposal releases the version-2 holder first, then the base releases the version-1 one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal class DrawingContext2
        : DrawingContext1,
          IDrawingContext2
    {
        private RefHolder<IDeviceContext2> deviceContext2;

        /// <summary>
        /// The version-1 holder goes to the base class and this class keeps the version-2 one. This
        /// context disposes both.
        /// </summary>
        internal DrawingContext2(IDeviceContext parentContext, RefHolder<IDeviceContext1> deviceContext1, RefHolder<IDeviceContext2> deviceContext2)
            : base(parentContext, deviceContext1)
        {
            this.deviceContext2 = deviceContext2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                deviceContext2.Dispose();
            }

            base.Dispose(disposing);
        }

        #region IDrawingContext2

        /// <summary>
        /// Goes through the version-2 holder. Code that holds a reference typed as DrawingContext1
        /// reaches the base property instead, which uses the version-1 holder.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            get
            {
                return deviceContext2.Ref.PrimitiveBlend;
            }

            set
            {
                deviceContext2.Ref.PrimitiveBlend = value;
            }
        }

        public ITransformedImageSource CreateTransformedImageSource(IImageSource source, TransformedImageSourceProperties properties)
        {
            return deviceContext2.Ref.CreateTransformedImageSource(source, properties);
        }

        public IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(IBitmapSource bitmapSource, ImageSourceLoadingOptions options, AlphaMode alphaMode)
        {
            return deviceContext2.Ref.CreateImageSourceFromBitmapSource(bitmapSource, options, alphaMode);
        }

        #endregion
    }
}
