using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering.Proxies
{
    /// <summary>
    /// A wrapper implementation around <see cref="ISurfaceRef{TPixel}"/>.
    /// </summary>
    public class SurfaceRefProxy<TPixel>
        : ObjectRefProxy<ISurfaceRef<TPixel>>,
        ISurfaceRef<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="SurfaceRefProxy{TPixel}"/> class.
        /// </summary>
        /// <param name="objectRef">The object instance to wrap.</param>
        [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
        public SurfaceRefProxy(ISurfaceRef<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Gets a value indicating the pointer to the base of the data owned by this surface.
        /// </summary>
        public nint Scan0 
        {
            // Every member forwards straight to the wrapped surface, so the proxy never caches
            // geometry; a change in the inner surface is seen on the next read.
            [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Scan0;
        }

        /// <summary>
        /// Gets a value indicating the number of bytes per row of pixel data owned by this surface.
        /// </summary>
        public int Stride
        {
            // Stride is the byte distance between rows and can exceed Width times the pixel size,
            // so row addressing must use this value and not a computed width.
            [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Stride;
        }

        /// <summary>
        /// Gets the height, in pixel rows, of this renderer.
        /// </summary>
        public int Height
        {
            [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Height;
        }

        /// <summary>
        /// Gets the width, in pixel columns, of this renderer.
        /// </summary>
        public int Width
        {
            [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Width;
        }

        /// <summary>
        /// Renders all of the data behind this renderer to the given region of the destination surface.
        /// </summary>
        /// <param name="dst">The surface to render to.</param>
        /// <param name="renderOffset">The offset (top left) into <paramref name="dst"/> to render to.</param>
        /// <remarks>
        /// Users of <see cref="IRenderer{TPixel}"/> should use <see cref="RendererExtensions.Render{TPixel}(IRenderer{TPixel}, ISurface{TPixel})"/> or <see cref="RendererExtensions.Render{TPixel}(IRenderer{TPixel}, ISurface{TPixel}, in Point2Int32)"/> instead.
        /// </remarks>
        [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
        public void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<TPixel> dst, Point2Int32 renderOffset)
        {
            // Rendering is delegated unchanged, including the offset, so clipping and bounds
            // checks are whatever the wrapped renderer does.
            InnerRef.__InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(dst, renderOffset);
        }
    }
}
