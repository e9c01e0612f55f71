using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Provides a lightweight implementation of <see cref="ISurface{TPixel}"/>, in that
    /// it has zero allocation costs and zero Dispose() costs. It works by keeping around
    /// a raw pointer to the scan0 pixel data of the surface it was sharing memory with. It
    /// does not, however, own this memory. The caller is responsible for ensuring that this
    /// helper class only exists for the lifetime of the shared surface's memory.
    /// </summary>
    /// <typeparam name="TPixel"></typeparam>
    internal sealed class SharedSurfaceLite<TPixel>
        : ISurface<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Only a pointer and dimensions are held, so copies of this view all alias the same pixel
        /// memory.
        /// </summary>
        private readonly int stride;
        private readonly IntPtr scan0;
        private readonly int width;
        private readonly int height;

        public unsafe SharedSurfaceLite(TPixel* scan0, int width, int height, int stride)
            : this((IntPtr)scan0, width, height, stride)
        {
        }

        public SharedSurfaceLite(IntPtr scan0, int width, int height, int stride)
        {
            this.scan0 = scan0;
            this.width = width;
            this.height = height;
            this.stride = stride;
        }

        /// <summary>
        /// Disposing never frees or invalidates the pointer; the view stays usable until the shared
        /// memory itself goes away.
        /// </summary>
        public void Dispose()
        {
            // this is intentionally a NO-OP because the original owner of the surface
            // is responsible for disposing it.
        }

        /// <summary>
        /// Always false, because this view has no disposed state of its own.
        /// </summary>
        public bool IsDisposed => false;

        public int Width => this.width;

        public int Height => this.height;

        public IntPtr Scan0 => this.scan0;

        unsafe TPixel* ISurface<TPixel>.Scan0 => (TPixel*)this.scan0;

        public int Stride => this.stride;

        /// <summary>
        /// Rendering copies from the shared memory at scan0 into dst.
        /// </summary>
        public void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<TPixel> dst, Point2Int32 renderOffset)
        {
            SurfaceUtil.RenderImpl(this, dst, renderOffset);
        }
    }
}
