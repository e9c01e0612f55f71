/*
 * Describes a caller-supplied native pixel buffer that an effect renders into: Bounds gives the
 * covered rectangle and PixelFormat the format the output is presented in. The constructor checks
 * the pointer, stride, pixel size and buffer length against the render rectangle before storing
 * anything. The explicit IBitmapEffectOutput.Lock forwards to this class's Lock, which can draw on
 * the renderer and output formats, color profiles and allocation options kept here.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.Windows;
using InsufficientBufferException = PaintDotNet.Interop.InsufficientBufferException;

namespace PaintDotNet.Effects
{
    internal sealed unsafe partial class BitmapEffectOutput
        : Disposable, IBitmapEffectOutput, IInternalImpl
    {
        /// <summary>
        /// Start of the renderer's pixels; each row begins rendererBufferStride bytes after the
        /// previous one.
        /// </summary>
        private void* pRendererBuffer;
        private readonly int rendererBufferStride;
        private readonly nint rendererBufferSize;
        private readonly PixelFormat rendererBufferPixelFormat;
        /// <summary>
        /// Always a whole number of bytes, because the constructor rejects formats whose bit count
        /// is not a multiple of 8.
        /// </summary>
        private readonly int rendererBufferBytesPerPx;
        private readonly RectInt32 renderRect;
        private readonly PixelFormat outputPixelFormat;
        private readonly IColorProfile? rendererColorProfile;
        private readonly IColorProfile? outputColorProfile;
        private readonly BitmapAllocationOptions lockBufferAllocOptions;

        private ILockedBitmap? outputBitmapLock;
        private ILockedBitmap? outputBitmapLockRef;

        public BitmapEffectOutput(
            void* pRendererBuffer,
            int rendererBufferStride,
            nint rendererBufferSize,
            in PixelFormat rendererBufferPixelFormat,
            IColorProfile? rendererColorProfile,
            RectInt32 renderRect,
            in PixelFormat outputPixelFormat,
            IColorProfile? outputColorProfile,
            BitmapAllocationOptions lockBufferAllocOptions)
        {
            // Check throws if the pointer is null or the stride or size is zero or negative.
            Validate
                .Begin()
                .IsNotNull(pRendererBuffer)
                .IsPositive(rendererBufferStride)
                .IsPositive(rendererBufferSize)
                .Check();

            int rendererBufferBitsPerPx = rendererBufferPixelFormat.GetBitsPerPixel();
            // For example, a 32-bit format gives 4 bytes per pixel, while a 4-bit format is
            // rejected here.
            if (rendererBufferBitsPerPx % 8 != 0)
            {
                throw new UnsupportedPixelFormatException(
                    "The pixel format must have a bits per pixel that is a multiple of 8");
            }

            rendererBufferBytesPerPx = rendererBufferBitsPerPx / 8;
            // The minimum number of bytes the render rectangle needs at this stride and format.
            nuint requiredBufferSize = BitmapUtil.GetBufferSize(
                renderRect.Size,
                rendererBufferStride,
                in rendererBufferPixelFormat);

            // The checked conversion throws OverflowException when the required size does not fit
            // in nint. Without it the value could wrap to a small number and pass this test.
            if (rendererBufferSize < checked((nint)requiredBufferSize))
            {
                throw new InsufficientBufferException("rendererBufferSize is too small");
            }

            this.pRendererBuffer = pRendererBuffer;
            this.rendererBufferStride = rendererBufferStride;
            this.rendererBufferSize = rendererBufferSize;
            this.rendererBufferPixelFormat = rendererBufferPixelFormat;
            this.rendererColorProfile = rendererColorProfile;
            this.renderRect = renderRect;
            this.outputPixelFormat = outputPixelFormat;
            this.outputColorProfile = outputColorProfile;
            this.lockBufferAllocOptions = lockBufferAllocOptions;

            // Takes the object off the finalization queue, so the finalizer never runs
            // Dispose(false) for it.
            GC.SuppressFinalize(this);
        }

        public PixelFormat PixelFormat => this.outputPixelFormat;

        /// <summary>
        /// Located at the render offset given by the caller, not at the buffer origin.
        /// </summary>
        public RectInt32 Bounds => this.renderRect;

        void IInternalImpl.InternalImplementationOnly() { }

        IBitmapLock IBitmapEffectOutput.Lock(in PixelFormat pixelFormat)
        {
            return this.Lock(in pixelFormat);
        }
    }
}
