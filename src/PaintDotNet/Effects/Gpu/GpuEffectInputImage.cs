/*
 * Wraps a bitmap image so a GPU effect can receive it as an input. It answers factory, color
 * context and alpha mode queries from a separately held reference to the same image. That
 * reference is taken in the constructor and released on disposal, so the queries rely on the
 * object not yet being disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using AlphaMode = PaintDotNet.Direct2D.AlphaMode;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Represents an input image for GPU effects.
    /// </summary>
    internal sealed class GpuEffectInputImage : ComObjectRefWrapper<IDeviceImage>, IGpuEffectInputImage, ICustomImage
    {
        private IBitmapImage? image;

        public GpuEffectInputImage(IBitmapImage image)
            : base(image)
        {
            // A second reference, apart from the one handed to the base wrapper, which this class
            // releases itself in Dispose.
            this.image = image.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.image, disposing);
            base.Dispose(disposing);
        }

        public IDirect2DFactory Factory => this.image!.Factory;

        unsafe HRESULT IFactoryProperty.GetFactory(ID2D1Factory7** ppFactory7) => this.image!.GetFactory(ppFactory7);

        public IDeviceColorContext ColorContext => ((IDeviceImageFormatInfo)this.image!).ColorContext;

        public AlphaMode AlphaMode => ((IDeviceImageFormatInfo)this.image!).AlphaMode;

        IDeviceImage ICustomImage.CreateInnerImageRef() => this.image!.CreateRef();

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
