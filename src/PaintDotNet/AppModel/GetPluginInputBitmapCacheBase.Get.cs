using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Runtime;

#nullable enable

namespace PaintDotNet.AppModel;

internal abstract partial class GetPluginInputBitmapCacheBase<TIInputBitmap>
{
    /// <summary>
    /// The bitmap is in colorProfile (null: the default profile of its pixel format) when its
    /// format is companded, and in colorProfileLinear when its format is linear. The cache keeps
    /// its own references to all three.
    /// </summary>
    protected GetPluginInputBitmapCacheBase(
        IBitmapSource bitmap,
        IColorProfile? colorProfile,
        IColorProfile colorProfileLinear)
    {
        this.bitmap = bitmap.CreateRef();
        this.colorProfile = (colorProfile?.CreateRef());
        this.colorProfileLinear = colorProfileLinear.CreateRef();
    }

    /// <summary>
    /// The bitmap in the requested pixel format, as a new reference the caller disposes. The
    /// conversion goes to the profile that the format's default gamma picks (companded: the
    /// document's profile, linear: its linear form), and is kept for later requests of the same
    /// format as long as the memory manager lets the soft reference live.
    /// </summary>
    public TIInputBitmap GetBitmap(in PixelFormat pixelFormat)
    {
        ValidateInputPixelFormat(in pixelFormat);

        lock (this.pixelFormatToBitmapCache)
        {
            if (this.pixelFormatToBitmapCache.TryGetValue(pixelFormat, out SoftReference<TIInputBitmap>? softRef)
                && softRef.TryGetTarget(out TIInputBitmap? cached)
                && !cached.IsDisposed)
            {
                return (TIInputBitmap)cached.CreateRef();
            }

            IImagingFactory factory = ImagingFactory.Instance;
            IColorProfile companded = this.colorProfile ?? factory.GetDefaultColorProfileNoAddRef(this.bitmap.PixelFormat);
            IColorProfile linear = this.colorProfileLinear!;
            IColorProfile srcProfile = this.bitmap.PixelFormat.GetDefaultGammaMode().Select(in companded, in linear);
            IColorProfile dstProfile = pixelFormat.GetDefaultGammaMode().Select(in companded, in linear);

            using IBitmapSource converted = factory.CreateColorTransformedBitmap(this.bitmap, srcProfile, dstProfile, pixelFormat);
            TIInputBitmap inputBitmap = CreateInputBitmap(converted, dstProfile);

            if (softRef is not null && softRef.TryGetTarget(out TIInputBitmap? stale))
            {
                stale.Dispose();
            }

            this.pixelFormatToBitmapCache[pixelFormat] = new SoftReference<TIInputBitmap>(inputBitmap);
            return (TIInputBitmap)inputBitmap.CreateRef();
        }
    }
}
