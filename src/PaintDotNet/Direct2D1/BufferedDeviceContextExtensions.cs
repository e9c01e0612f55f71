/*
 * Adds Render overloads to BufferedDeviceContext that take two, three or four separate draw
 * arguments, pack them into one value tuple, and forward to a Render overload that takes a single
 * draw argument and a cancellation token. The drawer must be an IDirect2DDrawer over the matching
 * tuple type, so it gets all of the arguments as one value. Each arity comes as a pair: one
 * overload without a token and one with a generic ICancellationToken.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Direct2D1
{
    internal static class BufferedDeviceContextExtensions
    {
        /// <summary>
        /// The two-argument form. dst and renderOffset are passed on unchanged.
        /// </summary>
        public static void Render<TPixel, TDrawArg1, TDrawArg2>(
            this BufferedDeviceContext bdc,
            RegionPtr<TPixel> dst,
            Point2Int32 renderOffset,
            IDirect2DDrawer<(TDrawArg1, TDrawArg2)> drawer,
            TDrawArg1 drawArg1,
            TDrawArg2 drawArg2)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The tuple keeps parameter order, so drawArg1 becomes Item1 and drawArg2 becomes
            // Item2. null goes where the token overload passes cancelToken.
            bdc.Render(dst, renderOffset, drawer, (drawArg1, drawArg2), null);
        }

        /// <summary>
        /// Same as the overload above, except that the caller's token is handed on to the inner
        /// Render.
        /// </summary>
        public static void Render<TPixel, TDrawArg1, TDrawArg2, TCancellationToken>(
            this BufferedDeviceContext bdc,
            RegionPtr<TPixel> dst,
            Point2Int32 renderOffset,
            IDirect2DDrawer<(TDrawArg1, TDrawArg2)> drawer,
            TDrawArg1 drawArg1,
            TDrawArg2 drawArg2,
            TCancellationToken cancelToken)
            where TPixel : unmanaged, INaturalPixelInfo
            where TCancellationToken : ICancellationToken
        {
            bdc.Render(dst, renderOffset, drawer, (drawArg1, drawArg2), cancelToken);
        }

        /// <summary>
        /// The three-argument form. The drawer's tuple type must list TDrawArg1, TDrawArg2 and
        /// TDrawArg3 in that order.
        /// </summary>
        public static void Render<TPixel, TDrawArg1, TDrawArg2, TDrawArg3>(
            this BufferedDeviceContext bdc,
            RegionPtr<TPixel> dst,
            Point2Int32 renderOffset,
            IDirect2DDrawer<(TDrawArg1, TDrawArg2, TDrawArg3)> drawer,
            TDrawArg1 drawArg1,
            TDrawArg2 drawArg2,
            TDrawArg3 drawArg3)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            bdc.Render(dst, renderOffset, drawer, (drawArg1, drawArg2, drawArg3), null);
        }

        public static void Render<TPixel, TDrawArg1, TDrawArg2, TDrawArg3, TCancellationToken>(
            this BufferedDeviceContext bdc,
            RegionPtr<TPixel> dst,
            Point2Int32 renderOffset,
            IDirect2DDrawer<(TDrawArg1, TDrawArg2, TDrawArg3)> drawer,
            TDrawArg1 drawArg1,
            TDrawArg2 drawArg2,
            TDrawArg3 drawArg3,
            TCancellationToken cancelToken)
            where TPixel : unmanaged, INaturalPixelInfo
            where TCancellationToken : ICancellationToken
        {
            bdc.Render(dst, renderOffset, drawer, (drawArg1, drawArg2, drawArg3), cancelToken);
        }

        /// <summary>
        /// The four-argument form. It follows the same packing rule, with drawArg4 becoming Item4.
        /// </summary>
        public static void Render<TPixel, TDrawArg1, TDrawArg2, TDrawArg3, TDrawArg4>(
            this BufferedDeviceContext bdc,
            RegionPtr<TPixel> dst,
            Point2Int32 renderOffset,
            IDirect2DDrawer<(TDrawArg1, TDrawArg2, TDrawArg3, TDrawArg4)> drawer,
            TDrawArg1 drawArg1,
            TDrawArg2 drawArg2,
            TDrawArg3 drawArg3,
            TDrawArg4 drawArg4)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            bdc.Render(dst, renderOffset, drawer, (drawArg1, drawArg2, drawArg3, drawArg4), null);
        }

        /// <summary>
        /// Four arguments plus a token, which is forwarded as given.
        /// </summary>
        public static void Render<TPixel, TDrawArg1, TDrawArg2, TDrawArg3, TDrawArg4, TCancellationToken>(
            this BufferedDeviceContext bdc,
            RegionPtr<TPixel> dst,
            Point2Int32 renderOffset,
            IDirect2DDrawer<(TDrawArg1, TDrawArg2, TDrawArg3, TDrawArg4)> drawer,
            TDrawArg1 drawArg1,
            TDrawArg2 drawArg2,
            TDrawArg3 drawArg3,
            TDrawArg4 drawArg4,
            TCancellationToken cancelToken)
            where TPixel : unmanaged, INaturalPixelInfo
            where TCancellationToken : ICancellationToken
        {
            bdc.Render(dst, renderOffset, drawer, (drawArg1, drawArg2, drawArg3, drawArg4), cancelToken);
        }
    }
}
