/*
 * Keeps one cached Direct2D device context per owner buffer and hands out references to it while a
 * request still fits, rebuilding it otherwise. TryGetDeviceContextRef checks the cached context
 * against the request's buffer start, stride, size, format, factory and drawing state. On a
 * mismatch it calls InvalidateDeviceContext, which detaches the source and frees the context, and
 * then builds a new context over the whole owner buffer. The cache lives in fields the caller
 * passes by ref, so the caller owns it and must keep the context and stride fields together.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    internal static class BitmapDeviceContextSourceImpl
    {
        public static void InvalidateDeviceContext(ref IDeviceContext? cachedDeviceContext, ref int cachedDeviceContextStride)
        {
            ReportCacheUnablePointer();

            // With nothing cached this only reports; otherwise the source is detached first, so a
            // lookup through the context cannot reach a source that no longer uses it, and the
            // stride is zeroed to match the empty cache.
            if (cachedDeviceContext is not null)
            {
                BitmapDeviceContextSource.SetSourceRaw(cachedDeviceContext, null);
                DisposableUtil.Free(ref cachedDeviceContext);
                cachedDeviceContextStride = 0;
            }
        }

        /// <summary>
        /// Empty diagnostic hooks; because of the Conditional attribute, calls to them are dropped
        /// unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private static void ReportCacheUnablePointer()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheMissNull()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheMissDisposed()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheMissStride()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheMissPixelSize()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheMissPixelFormat()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheMissFactory()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheMissWrongState()
        {
        }

        [Conditional("DEBUG")]
        private static void ReportCacheHit()
        {
        }

        public static unsafe IDeviceContext? TryGetDeviceContextRef(
            IBitmapDeviceContextSourceRaw source,
            ref IDeviceContext? cachedDeviceContext,
            ref int cachedDeviceContextStride,
            void* ownerBuffer,
            nuint ownerBufferSize,
            IDirect2DFactory? factory,
            in PixelFormat pixelFormat,
            void* buffer,
            SizeInt32 pixelSize,
            int bufferStride,
            nuint bufferSize)
        {
            // A requested range larger than the owner's allocation is rejected with
            // ArgumentOutOfRangeException.
            ArgumentOutOfRangeException.ThrowIfGreaterThan(bufferSize, ownerBufferSize);

            // The cached context is always built over the owner's base pointer, so a buffer that
            // starts anywhere else cannot be served, and the cache is dropped as well.
            if (buffer != ownerBuffer)
            {
                InvalidateDeviceContext(ref cachedDeviceContext, ref cachedDeviceContextStride);
                return null;
            }

            const bool success = true;

            if (cachedDeviceContext is not null)
            {
                // Each check below runs only while the earlier ones passed, so the first failing
                // check decides which miss is reported.
                bool useCached = success;

                if (useCached && cachedDeviceContext.IsDisposed)
                {
                    ReportCacheMissDisposed();
                    useCached = false;
                }

                if (useCached && cachedDeviceContextStride != bufferStride)
                {
                    ReportCacheMissStride();
                    useCached = false;
                }

                if (useCached)
                {
                    SizeInt32 cachedPixelSize = cachedDeviceContext.PixelSize;
                    // The cached context may be larger than the request, since it spans the whole
                    // owner buffer; only a smaller one misses.
                    if (cachedPixelSize.Width < pixelSize.Width || cachedPixelSize.Height < pixelSize.Height)
                    {
                        ReportCacheMissPixelSize();
                        useCached = false;
                    }
                }

                if (useCached)
                {
                    DevicePixelFormat cachedDevicePixelFormat = cachedDeviceContext.PixelFormat;
                    DevicePixelFormat cacheableDevicePixelFormat = new DevicePixelFormat(
                        pixelFormat.GetDxgiFormat(),
                        pixelFormat.GetDirect2DAlphaMode());

                    if (cachedDevicePixelFormat != cacheableDevicePixelFormat)
                    {
                        ReportCacheMissPixelFormat();
                        useCached = false;
                    }
                }

                // With no factory given, any factory is accepted.
                if (useCached && factory is not null && !cachedDeviceContext.HasFactory(factory))
                {
                    ReportCacheMissFactory();
                    useCached = false;
                }

                // A context that is in the middle of drawing is not handed out again.
                if (useCached && cachedDeviceContext.IsDrawing)
                {
                    ReportCacheMissWrongState();
                    useCached = false;
                }

                if (useCached)
                {
                    ReportCacheHit();
                    // Hits and fresh builds both return a new reference and leave the cache's own
                    // reference in place.
                    return cachedDeviceContext.CreateRef();
                }

                InvalidateDeviceContext(ref cachedDeviceContext, ref cachedDeviceContextStride);
            }

            int bytesPerPixel = pixelFormat.GetBitsPerPixel() / 8;

            // Yes, this intentionally allocates the *whole* owner buffer while only exposing the pixelSize portion.
            // The reference lifetime tracks AddRef/Release which are going to be significant, so reduce the cost of repeated
            // AddRef/Release by only allocating one device context that can cover the full range of area and stride, and
            // thus can use it indefinitely to cover any bitmap buffer/stride/size as time goes on.

            int width = bufferStride / bytesPerPixel;
            // For example, a 4000-byte stride at 32 bits per pixel gives width 1000, and a
            // 4,000,000-byte owner buffer gives height 1000, so later requests up to 1000 by 1000
            // with that stride hit the cache; checked makes an oversized height throw instead of
            // wrapping.
            int height = checked((int)(ownerBufferSize / (nuint)bufferStride));

            cachedDeviceContext = DeviceContext.FromBitmap(
                factory,
                ownerBuffer,
                new SizeInt32(width, height),
                bufferStride,
                in pixelFormat);

            cachedDeviceContextStride = bufferStride;

            // Attaching the source lets BitmapDeviceContextSource.TryGetSourceRaw find it from the
            // context.
            BitmapDeviceContextSource.SetSourceRaw(cachedDeviceContext, source);
            return cachedDeviceContext.CreateRef();
        }
    }
}
