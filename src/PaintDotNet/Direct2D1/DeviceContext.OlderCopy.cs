/*
 * Creates IDeviceContext instances over surfaces and bitmaps by delegating to the matching
 * RenderTarget factory method. Each overload without a factory argument forwards to its sibling
 * with Direct2DFactory1.PerThread. Each overload with a factory converts the RenderTarget result
 * to IDeviceContext through ObjectRefExtensions.CastOrTransferRef. The supported sources are an
 * alpha-only ColorAlpha8 surface, a ColorBgra surface with an explicit alpha mode, a surface of
 * any natural pixel type with an explicit pixel format, and an IBitmap.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal abstract class DeviceContext
        : RenderTarget
    {
        /// <summary>
        /// private protected means only derived classes in this assembly can construct it, and the
        /// factory methods here are static.
        /// </summary>
        private protected DeviceContext()
        {
        }

        #region FromSurface
        public static IDeviceContext FromSurface(ISurface<ColorAlpha8> surface)
        {
            return FromSurface(Direct2DFactory1.PerThread, surface);
        }

        public static IDeviceContext FromSurface(IDirect2DFactory1 factory, ISurface<ColorAlpha8> surface)
        {
            return ObjectRefExtensions.CastOrTransferRef<IDeviceContext>(RenderTarget.FromSurface(factory, surface));
        }

        public static IDeviceContext FromSurface(ISurface<ColorBgra> surface, AlphaMode alphaMode)
        {
            return FromSurface(Direct2DFactory1.PerThread, surface, alphaMode);
        }

        public static IDeviceContext FromSurface(IDirect2DFactory1 factory, ISurface<ColorBgra> surface, AlphaMode alphaMode)
        {
            return ObjectRefExtensions.CastOrTransferRef<IDeviceContext>(RenderTarget.FromSurface(factory, surface, alphaMode));
        }

        public static IDeviceContext FromSurface<TPixel>(ISurface<TPixel> surface, PixelFormat pixelFormat)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return FromSurface<TPixel>(Direct2DFactory1.PerThread, surface, pixelFormat);
        }

        public static IDeviceContext FromSurface<TPixel>(IDirect2DFactory1 factory, ISurface<TPixel> surface, PixelFormat pixelFormat)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return ObjectRefExtensions.CastOrTransferRef<IDeviceContext>(RenderTarget.FromSurface<TPixel>(factory, surface, pixelFormat));
        }
        #endregion

        #region FromBitmap
        public static IDeviceContext FromBitmap(IBitmap bitmap)
        {
            return FromBitmap(Direct2DFactory1.PerThread, bitmap);
        }

        public static IDeviceContext FromBitmap(IDirect2DFactory1 factory, IBitmap bitmap)
        {
            return ObjectRefExtensions.CastOrTransferRef<IDeviceContext>(RenderTarget.FromBitmap(factory, bitmap));
        }
        #endregion
    }
}
