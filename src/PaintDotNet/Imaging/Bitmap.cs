/*
 * Creates a bitmap through an imaging factory, which is the shared ImagingFactory instance unless
 * one is passed to the internal constructor, and holds it behind a BitmapProxy. The public
 * constructors only unpack the size and forward.
 */
namespace PaintDotNet.Imaging
{
    using System.Runtime.InteropServices;
    using PaintDotNet.ComponentModel;
    using PaintDotNet.Imaging.Proxies;
    using PaintDotNet.Rendering;

    internal class Bitmap
        : BitmapProxy
    {
        public Bitmap(SizeInt32 size, PixelFormat pixelFormat, BitmapCreateCacheOption option = BitmapCreateCacheOption.CacheOnLoad)
            : this(size.Width, size.Height, pixelFormat, option)
        {
        }

        public Bitmap(int width, int height, PixelFormat pixelFormat, BitmapCreateCacheOption option = BitmapCreateCacheOption.CacheOnLoad)
            : this(ImagingFactory.Instance, width, height, pixelFormat, option)
        {
        }

        internal Bitmap(
            IImagingFactory factory,
            int width,
            int height,
            PixelFormat pixelFormat,
            BitmapCreateCacheOption option)
            : base(factory.CreateBitmap(width, height, pixelFormat, option), ObjectRefProxyOptions.CopyRef)
        {
            var t = this.GetType();

            // Derivation is blocked at run time. Only Bitmap itself or a type closed from Bitmap<>
            // gets past this check, and any other derived type ends in an exception during
            // construction.
            if (t != typeof(Bitmap) && t.GetGenericTypeDefinition() != typeof(Bitmap<>))
            {
                _ = ExceptionUtil.ThrowInvalidOperationException("You may not derive from this class");
            }
        }
    }
}
