/*
 * Turns pixel surfaces and imaging bitmaps into Direct2D render targets. The overloads without a
 * factory or a fixed format supply defaults and funnel into the generic FromSurface. FromSurface
 * either returns a device context that the surface supplies itself, or wraps the surface memory in
 * a shared bitmap and hands it to FromBitmap. FromBitmap repeats the device-context check on the
 * bitmap. Otherwise it maps the bitmap's pixel format to a DXGI format and an alpha mode through
 * the two lookup helpers, then asks the factory for a software bitmap render target at 96 DPI.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Static helpers that wrap surfaces and bitmaps in render targets. The private protected
    /// constructor means only this assembly can derive from it.
    /// </summary>
    internal abstract class RenderTarget
    {
        private protected RenderTarget()
        {
        }

        public static IRenderTarget FromSurface(Rendering.ISurface<ColorAlpha8> surface)
        {
            // Overloads without a factory use the per-thread Direct2D factory.
            return FromSurface(Direct2DFactory1.PerThread, surface);
        }

        public static IRenderTarget FromSurface(IDirect2DFactory factory, Rendering.ISurface<ColorAlpha8> surface)
        {
            // ColorAlpha8 surfaces always use Alpha8, which FromBitmap turns into A8_UNORM with
            // premultiplied alpha.
            return FromSurface<ColorAlpha8>(factory, surface, PixelFormats.Alpha8);
        }

        public static IRenderTarget FromSurface(Rendering.ISurface<ColorBgra> surface, AlphaMode alphaMode)
        {
            return FromSurface(Direct2DFactory1.PerThread, surface, alphaMode);
        }

        public static IRenderTarget FromSurface(
            IDirect2DFactory factory,
            Rendering.ISurface<ColorBgra> surface,
            AlphaMode alphaMode)
        {
            // The alpha mode picks the BGRA format: Premultiplied gives Pbgra32 and Ignore gives
            // Bgr32. Any other mode throws here, before validation or any allocation.
            return FromSurface<ColorBgra>(factory, surface, GetBgraPixelFormatForAlphaMode(alphaMode));
        }

        public static IRenderTarget FromSurface<TPixel>(
            Rendering.ISurface<TPixel> surface,
            PixelFormat pixelFormat)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return FromSurface(Direct2DFactory1.PerThread, surface, pixelFormat);
        }

        public static unsafe IRenderTarget FromSurface<TPixel>(
            IDirect2DFactory factory,
            Rendering.ISurface<TPixel> surface,
            PixelFormat pixelFormat)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Both arguments are checked before any factory reference or bitmap is made, so a null
            // argument throws without side effects.
            Validate.Begin()
                .IsNotNull(factory)
                .IsNotNull(surface)
                .Check();

            // A surface that can supply its own device context is returned directly, so the
            // shared-bitmap wrapper below is only built when it declines. The factory is cast or
            // wrapped as IDirect2DFactory1 for this call, and that reference is released when the
            // block ends.
            if (surface is IBitmapDeviceContextSource bdcs)
            {
                using RefHolder<IDirect2DFactory1> factoryRef = factory.CastOrCreateRef<IDirect2DFactory1>();
                // Any result that is not an IDeviceContext, null included, falls through to the
                // shared-bitmap path below.
                if (bdcs.TryGetDeviceContextRef(factoryRef.Ref, pixelFormat) is IDeviceContext deviceContext)
                {
                    return deviceContext;
                }
            }

            using IBitmap bitmap = ImagingFactory.Instance.CreateSharedBitmap(
                surface,
                surface.Width,
                surface.Height,
                pixelFormat,
                (void*)surface.Scan0,
                surface.Stride,
                96.0,
                96.0);

            // The bitmap is built over the surface's own Scan0 and Stride at 96 DPI. The using
            // declaration disposes this local reference when the method returns, after FromBitmap
            // has created the render target from it.
            return FromBitmap(factory, bitmap);
        }

        public static IRenderTarget FromBitmap(IBitmap bitmap)
        {
            return FromBitmap(Direct2DFactory1.PerThread, bitmap);
        }

        public static IRenderTarget FromBitmap(IDirect2DFactory factory, IBitmap bitmap)
        {
            Validate.Begin()
                .IsNotNull(factory)
                .IsNotNull(bitmap)
                .Check();

            // The format is read once and used for both the device-context request and the DXGI
            // mapping below.
            PixelFormat pixelFormat = bitmap.PixelFormat;

            if (bitmap is IBitmapDeviceContextSource bdcs)
            {
                using RefHolder<IDirect2DFactory1> factoryRef = factory.CastOrCreateRef<IDirect2DFactory1>();
                if (bdcs.TryGetDeviceContextRef(factoryRef.Ref, pixelFormat) is IDeviceContext deviceContext)
                {
                    return deviceContext;
                }
            }

            // An unsupported format throws UnsupportedPixelFormatException here, before a render
            // target exists. For example, Prgba64 gives R16G16B16A16_UNORM, and the next line
            // pairs it with Premultiplied.
            var dxgiFormat = GetDxgiFormatForPixelFormat(pixelFormat);
            var dxgiAlphaMode = GetAlphaModeForPixelFormat(pixelFormat);
            var dxgiPixelFormat = new DevicePixelFormat(dxgiFormat, dxgiAlphaMode);

            // The 96 DPI here matches the DPI given to the shared bitmap in FromSurface, so one
            // device-independent pixel equals one bitmap pixel.
            var renderTargetProperties = new RenderTargetProperties(
                RenderTargetType.Software,
                dxgiPixelFormat,
                96.0f,
                96.0f,
                RenderTargetUsage.None,
                FeatureLevel.Default);

            return factory.CreateBitmapRenderTarget(bitmap, renderTargetProperties);
        }

        internal static Dxgi.DxgiFormat GetDxgiFormatForPixelFormat(PixelFormat pixelFormat)
        {
            // Bgr32 and Pbgra32 share one DXGI format; they differ only by the alpha mode from
            // GetAlphaModeForPixelFormat, Ignore versus Premultiplied.
            if (pixelFormat == PixelFormats.Bgr32 || pixelFormat == PixelFormats.Pbgra32)
            {
                return DxgiFormat.B8G8R8A8_UNORM;
            }
            else if (pixelFormat == PixelFormats.Prgba64)
            {
                return DxgiFormat.R16G16B16A16_UNORM;
            }
            else if (pixelFormat == PixelFormats.Prgba128Float)
            {
                return DxgiFormat.R32G32B32A32_FLOAT;
            }
            else if (pixelFormat == PixelFormats.Alpha8 || pixelFormat == PixelFormats.Gray8)
            {
                // Gray8 shares the single-channel A8_UNORM format with Alpha8, so its one byte per
                // pixel is laid out as an alpha channel.
                return DxgiFormat.A8_UNORM;
            }
            else
            {
                // Keep this list matched with GetAlphaModeForPixelFormat; FromBitmap calls both,
                // and either one throwing stops it.
                throw new UnsupportedPixelFormatException("The pixel format must be Bgr32, Pbgra32, Prgba64, Prgba128Float, Alpha8, or Gray8");
            }
        }

        internal static PixelFormat GetBgraPixelFormatForAlphaMode(AlphaMode alphaMode)
        {
            switch (alphaMode)
            {
                case AlphaMode.Premultiplied:
                    return PixelFormats.Pbgra32;

                case AlphaMode.Ignore:
                    return PixelFormats.Bgr32;

                // Only Premultiplied and Ignore have a BGRA format here; any other mode throws.
                default:
                    // ExceptionUtil builds the exception and this line throws it, so no format is
                    // returned for an unknown mode.
                    throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(alphaMode));
            }
        }

        internal static AlphaMode GetAlphaModeForPixelFormat(PixelFormat pixelFormat)
        {
            // Only Bgr32 gets Ignore, so its fourth byte is not read as alpha even though it
            // shares B8G8R8A8_UNORM with Pbgra32.
            if (pixelFormat == PixelFormats.Bgr32)
            {
                return AlphaMode.Ignore;
            }
            else if (pixelFormat == PixelFormats.Pbgra32 ||
                pixelFormat == PixelFormats.Prgba64 ||
                pixelFormat == PixelFormats.Prgba128Float)
            {
                return AlphaMode.Premultiplied;
            }
            else if (pixelFormat == PixelFormats.Alpha8 || pixelFormat == PixelFormats.Gray8)
            {
                // The single-channel formats report Premultiplied, the mode paired with A8_UNORM
                // when FromBitmap builds its DevicePixelFormat.
                return AlphaMode.Premultiplied;
            }
            else
            {
                throw new UnsupportedPixelFormatException("The pixel format must be Bgr32, Pbgra32, Prgba64, Prgba128Float, Alpha8, or Gray8");
            }
        }
    }
}
