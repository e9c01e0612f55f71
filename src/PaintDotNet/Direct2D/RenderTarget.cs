/*
 * Builds Direct2D render targets that draw into surfaces and imaging bitmaps. Each path first asks
 * the object, if it implements IBitmapRenderTargetSource, for a ready render target, and falls
 * back only when that returns null. In the fallback, a surface is turned into an imaging bitmap
 * over its pixel memory, and a bitmap gets a software bitmap render target at 96 DPI whose DXGI
 * format and alpha mode come from its pixel format. Overloads taking a FactorySource resolve a
 * Direct2D factory and delegate to the factory-taking versions.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    public static class RenderTarget
    {
        public static IRenderTarget FromSurface(
            ISurface<ColorAlpha8> surface,
            FactorySource factorySource = FactorySource.PerThread)
        {
            return FromSurface(Direct2DFactory.GetFactory(factorySource), surface);
        }

        public static IRenderTarget FromSurface(
            IDirect2DFactory factory,
            ISurface<ColorAlpha8> surface)
        {
            // In FromBitmap, Alpha8 maps to A8UNorm with premultiplied alpha.
            return FromSurface(factory, surface, PixelFormats.Alpha8);
        }

        public static IRenderTarget FromSurface(
            ISurface<ColorBgra> surface,
            AlphaMode alphaMode,
            FactorySource factorySource = FactorySource.PerThread)
        {
            return FromSurface(Direct2DFactory.GetFactory(factorySource), surface, alphaMode);
        }

        public static IRenderTarget FromSurface(
            IDirect2DFactory factory,
            ISurface<ColorBgra> surface,
            AlphaMode alphaMode)
        {
            return FromSurface(factory, surface, GetBgraPixelFormatForAlphaMode(alphaMode));
        }

        public static IRenderTarget FromSurface<TPixel>(
            ISurface<TPixel> surface,
            PixelFormat pixelFormat,
            FactorySource factorySource = FactorySource.PerThread)
            where TPixel : struct, INaturalPixelInfo
        {
            return FromSurface<TPixel>(Direct2DFactory.GetFactory(factorySource), surface, pixelFormat);
        }

        public static IRenderTarget FromSurface<TPixel>(
            IDirect2DFactory factory,
            ISurface<TPixel> surface,
            PixelFormat pixelFormat)
            where TPixel : struct, INaturalPixelInfo
        {
            Validate.Begin().IsNotNull(factory, nameof(factory)).IsNotNull(surface, nameof(surface)).Check();

            // A surface that can supply its own render target skips the bitmap path. A null from
            // TryGetRenderTargetRef means it supplied none for this factory and pixel format, and
            // the code falls through.
            var bitmapRenderTargetSource = surface as IBitmapRenderTargetSource;

            if (bitmapRenderTargetSource != null)
            {
                var renderTarget = bitmapRenderTargetSource.TryGetRenderTargetRef(factory, pixelFormat);

                if (renderTarget != null)
                {
                    return renderTarget;
                }
            }

            // The bitmap is created from the surface's Scan0 pointer and stride rather than from
            // pixel values, with 96 DPI to match the render target properties set in FromBitmap.
            var bitmap = ImagingFactory.Instance.CreateSharedBitmap(
                surface,
                surface.Width,
                surface.Height,
                pixelFormat,
                surface.Scan0,
                surface.Stride,
                96.0,
                96.0);

            return FromBitmap(factory, bitmap);
        }

        public static IRenderTarget FromBitmap(
            IBitmap bitmap,
            FactorySource factorySource = FactorySource.PerThread)
        {
            return FromBitmap(Direct2DFactory.GetFactory(factorySource), bitmap);
        }

        public static IRenderTarget FromBitmap(
            IDirect2DFactory factory,
            IBitmap bitmap)
        {
            Validate.Begin().IsNotNull(factory, nameof(factory)).IsNotNull(bitmap, nameof(bitmap)).Check();

            PixelFormat pixelFormat = bitmap.PixelFormat;
            var bitmapRenderTargetSource = bitmap as IBitmapRenderTargetSource;

            if (bitmapRenderTargetSource != null)
            {
                var renderTarget = bitmapRenderTargetSource.TryGetRenderTargetRef(factory, pixelFormat);

                if (renderTarget != null)
                {
                    return renderTarget;
                }
            }

            // Both helpers throw UnsupportedPixelFormatException for formats outside Bgr32,
            // Pbgra32, Alpha8 and Gray8. For example, Pbgra32 gives B8G8R8A8UNorm with
            // Premultiplied, Bgr32 gives B8G8R8A8UNorm with Ignore, and Gray8 gives A8UNorm with
            // Premultiplied.
            var direct2dPixelFormat = new Direct2DPixelFormat(
                GetDxgiFormatForPixelFormat(pixelFormat),
                GetAlphaModeForPixelFormat(pixelFormat));

            // Software target type, 96 DPI on both axes, no usage flags and the default feature
            // level.
            var renderTargetProperties = new RenderTargetProperties(
                RenderTargetType.Software,
                direct2dPixelFormat,
                96.0f,
                96.0f,
                RenderTargetUsage.None,
                FeatureLevel.Default);

            return factory.CreateBitmapRenderTarget(bitmap, renderTargetProperties);
        }

        internal static DxgiFormat GetDxgiFormatForPixelFormat(PixelFormat pixelFormat)
        {
            if (pixelFormat == PixelFormats.Bgr32 || pixelFormat == PixelFormats.Pbgra32)
            {
                return DxgiFormat.B8G8R8A8UNorm;
            }
            else if (pixelFormat == PixelFormats.Alpha8 || pixelFormat == PixelFormats.Gray8)
            {
                return DxgiFormat.A8UNorm;
            }
            else
            {
                throw new UnsupportedPixelFormatException("The pixel format must be Bgr32, Pbgra32, Alpha8, or Gray8");
            }
        }

        /// <summary>
        /// Only Premultiplied and Ignore have a BGRA format here; any other AlphaMode value throws
        /// InvalidEnumArgumentException.
        /// </summary>
        internal static PixelFormat GetBgraPixelFormatForAlphaMode(AlphaMode alphaMode)
        {
            switch (alphaMode)
            {
                case AlphaMode.Premultiplied:
                    return PixelFormats.Pbgra32;

                case AlphaMode.Ignore:
                    return PixelFormats.Bgr32;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(alphaMode));
            }
        }

        /// <summary>
        /// Only four formats are accepted: Bgr32 gives Ignore; Pbgra32, Alpha8 and Gray8 give
        /// Premultiplied; any other format throws instead of falling back.
        /// </summary>
        internal static AlphaMode GetAlphaModeForPixelFormat(PixelFormat pixelFormat)
        {
            // Everything is Premultiplied except Bgr32 (which is Ignore)
            if (pixelFormat == PixelFormats.Bgr32)
            {
                return AlphaMode.Ignore;
            }
            else if (pixelFormat == PixelFormats.Pbgra32)
            {
                return AlphaMode.Premultiplied;
            }
            else if (pixelFormat == PixelFormats.Alpha8 || pixelFormat == PixelFormats.Gray8)
            {
                return AlphaMode.Premultiplied;
            }
            else
            {
                throw new UnsupportedPixelFormatException("The pixel format must be Bgr32, Pbgra32, Alpha8, or Gray8");
            }
        }
    }
}
