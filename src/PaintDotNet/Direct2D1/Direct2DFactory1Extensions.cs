/*
 * Overloads for IDirect2DFactory1 that convert base-factory results to the newer interfaces. They
 * also fetch effect properties and turn a failure into an exception.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal static class Direct2DFactory1Extensions
    {
        /// <summary>
        /// Goes through the default-properties overload, then converts the render target to
        /// IDeviceContext.
        /// </summary>
        public static IDeviceContext CreateBitmapRenderTarget(this IDirect2DFactory1 factory, IBitmap bitmap)
            => Direct2DFactoryExtensions.CreateBitmapRenderTarget(factory, bitmap).CastOrTransferRef<IDeviceContext>();

        public static IDeviceContext CreateBitmapRenderTarget(this IDirect2DFactory1 factory, IBitmap bitmap, RenderTargetProperties renderTargetProps)
            => factory.CreateBitmapRenderTarget(bitmap, renderTargetProps).CastOrTransferRef<IDeviceContext>();

        public static IProperties GetEffectProperties(this IDirect2DFactory1 factory, EffectID effectID)
        {
            InteropErrorInfo message = factory.TryGetEffectProperties(effectID, out IProperties? result);
            // Throws on failure, so result is returned only after a successful lookup.
            message.ThrowIfError();
            return result;
        }
    }
}
