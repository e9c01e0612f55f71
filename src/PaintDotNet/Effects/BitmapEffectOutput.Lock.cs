using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Effects
{
    internal sealed unsafe partial class BitmapEffectOutput
    {
        /// <summary>
        /// The output as a bitmap of the render rect's size in the requested pixel format, made on
        /// the first lock (with the allocation options of the rendering flags); later locks in the
        /// same format give the same bitmap. The effect writes its pixels there in the output color
        /// profile, and Dispose converts them to the renderer's pixel format and profile and copies
        /// them into the renderer's buffer. The caller disposes the lock it gets.
        /// </summary>
        public IBitmapLock Lock(in PixelFormat pixelFormat)
        {
            ObjectDisposedException.ThrowIf(this.IsDisposed, this);

            if (this.outputBitmapLock is null)
            {
                this.outputBitmapLock = BitmapAllocator.Allocate(this.renderRect.Size, in pixelFormat, this.lockBufferAllocOptions);
            }
            else if (this.outputBitmapLock.PixelFormat != pixelFormat)
            {
                throw new InvalidOperationException("The output has already been locked with a different pixel format");
            }

            this.outputBitmapLockRef = (ILockedBitmap)((IObjectRef)this.outputBitmapLock).CreateRef();
            return this.outputBitmapLockRef;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.outputBitmapLock is not null)
            {
                CopyOutputToRendererBuffer(this.outputBitmapLock);
            }

            DisposableUtil.Free(ref this.outputBitmapLockRef, disposing);
            DisposableUtil.Free(ref this.outputBitmapLock, disposing);
            this.pRendererBuffer = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// A missing profile stands for the default profile of its pixel format. Without a change
        /// of format or profile the pixels are copied as they are.
        /// </summary>
        private void CopyOutputToRendererBuffer(ILockedBitmap output)
        {
            IImagingFactory factory = ImagingFactory.Instance;
            IColorProfile srcProfile = this.outputColorProfile ?? factory.GetDefaultColorProfileNoAddRef(output.PixelFormat);
            IColorProfile dstProfile = this.rendererColorProfile ?? factory.GetDefaultColorProfileNoAddRef(this.rendererBufferPixelFormat);

            if (output.PixelFormat == this.rendererBufferPixelFormat && ReferenceEquals(srcProfile, dstProfile))
            {
                output.CopyPixels(this.pRendererBuffer, this.rendererBufferStride, checked((uint)this.rendererBufferSize), null);
            }
            else
            {
                using IBitmapSource converted = factory.CreateColorTransformedBitmap(output, srcProfile, dstProfile, this.rendererBufferPixelFormat);
                converted.CopyPixels(this.pRendererBuffer, this.rendererBufferStride, checked((uint)this.rendererBufferSize), null);
            }
        }
    }
}
