/*
 * A bitmap proxy over a bitmap that the imaging factory builds on a pixel buffer supplied by the
 * caller. The caller also passes a keepAlive object, which goes to the factory along with the
 * buffer. The shorter constructor uses the shared ImagingFactory.Instance, and both default to 96
 * DPI on each axis.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal class SharedBitmap 
        : BitmapProxy
    {
        public unsafe SharedBitmap(object keepAlive, int width, int height, PixelFormat pixelFormat, void* pBuffer, int bufferStride, double dpiX = 96, double dpiY = 96)
            : this(ImagingFactory.Instance, keepAlive, width, height, pixelFormat, pBuffer, bufferStride, dpiX, dpiY)
        {
        }

        /// <summary>
        /// The width, height, format, pointer and stride describe memory the caller supplies. This
        /// constructor does no checks of its own and only forwards them to the factory.
        /// </summary>
        internal unsafe SharedBitmap(
            IImagingFactory factory,
            object keepAlive,
            int width,
            int height,
            PixelFormat pixelFormat,
            void* pBuffer,
            int bufferStride,
            double dpiX = 96,
            double dpiY = 96
        ) : base(
                factory.CreateSharedBitmap(keepAlive, width, height, pixelFormat, pBuffer, bufferStride, dpiX, dpiY),
                ObjectRefProxyOptions.Owned | ObjectRefProxyOptions.TransferOwned
            )
        {
        }
    }
}
