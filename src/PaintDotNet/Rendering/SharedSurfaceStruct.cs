/*
 * Presents a raw pixel pointer plus width, height and stride as a value-type ISurface, without
 * owning or freeing the memory. Because it is a struct, every copy carries its own pointer.
 * Dispose only nulls the pointer in the copy it is called on, and IsDisposed reports exactly that.
 * Rendering passes this struct and the destination by reference to SurfaceUtil.RenderImpl.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Provides a lightweight and non-owning implementation of <see cref="ISurface{TPixel}"/>.
    /// It has zero allocation costs and zero Dispose() costs.
    /// </summary>
    internal struct SharedSurfaceStruct<TPixel>
        : ISurface<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private unsafe TPixel* pScan0;
        private int width;
        private int height;
        private int stride;

        public unsafe SharedSurfaceStruct(int width, int height, TPixel* pScan0, int stride)
        {
            // Only the pointer is checked. Width, height and stride are stored as given, so the
            // caller must make sure they describe the memory behind the pointer.
            Validate.IsNotNull(pScan0, nameof(pScan0));
            this.width = width;
            this.height = height;
            this.stride = stride;
            this.pScan0 = pScan0;
        }

        public int Stride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.stride;
            }
        }

        public unsafe IntPtr Scan0
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (IntPtr)pScan0;
            }
        }

        unsafe TPixel* ISurface<TPixel>.Scan0 => this.pScan0;

        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.width;
            }
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.height;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<TPixel> dst, Point2Int32 renderOffset)
        {
            SurfaceUtil.RenderImpl(ref this, ref dst, renderOffset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void Dispose()
        {
            // Nulling the pointer is the only effect; the pixels are left to their owner. A copy,
            // including a boxed one held as ISurface, keeps its own pointer and still reports not
            // disposed.
            this.pScan0 = null;
        }

        public unsafe bool IsDisposed
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.pScan0 == null;
            }
        }
    }
}
