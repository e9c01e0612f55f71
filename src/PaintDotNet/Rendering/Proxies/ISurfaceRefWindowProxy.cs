/*
 * Wraps an ISurfaceRefWindow so that each property and method first verifies the proxy itself is
 * not disposed and then forwards to the inner reference unchanged. The constructor also checks the
 * wrapped window, so construction fails on an already disposed target.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering.Proxies
{
    internal sealed class ISurfaceRefWindowProxy<TPixel>
        : ObjectRefProxy<ISurfaceRefWindow<TPixel>>
        , ISurfaceRefWindow<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Checking the wrapped window here rejects a disposed target before any member can be
        /// called.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISurfaceRefWindowProxy(ISurfaceRefWindow<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISurfaceRef<TPixel> GetBaseSurface()
        {
            this.VerifyNotDisposed();
            return InnerRef.GetBaseSurface();
        }

        public Point2Int32 Offset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get 
            { 
                this.VerifyNotDisposed(); 
                return InnerRef.Offset; 
            }
        }

        /// <summary>
        /// The pointer comes straight from the inner window; the disposal check covers only the
        /// moment of the call, not later use of the pointer.
        /// </summary>
        public unsafe TPixel* Scan0
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get 
            {
                this.VerifyNotDisposed();
                return InnerRef.Scan0;
            }
        }

        public int Stride 
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get 
            {
                this.VerifyNotDisposed();
                return InnerRef.Stride;
            }
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.Height;
            }
        }

        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.Width;
            }
        }

        /// <summary>
        /// Rendering is delegated whole: dst and renderOffset reach the inner window exactly as
        /// given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            this.VerifyNotDisposed();
            InnerRef.Render(dst, renderOffset);
        }
    }
}
