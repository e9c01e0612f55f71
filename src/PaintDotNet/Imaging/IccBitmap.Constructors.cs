using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// The constructors of the typed bitmap-with-profile wrapper (its members are in IccBitmap.2.cs): it
// holds its own reference to the bitmap, a lock on the whole bitmap (a locked bitmap is its own
// lock), and its own reference to the profile.
internal sealed partial class IccBitmap<TPixel>
{
    /// <summary>
    /// A new bitmap of the given size, with the given profile (without one, the pixel format's
    /// default profile, which may be null).
    /// </summary>
    public IccBitmap(SizeInt32 size, IColorProfile? colorProfile, BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Default)
    {
        ILockedBitmap<TPixel> lockedBitmap = BitmapAllocator.Allocate<TPixel>(size, allocOptions);
        this.bitmap = lockedBitmap;
        this.bitmapLock = lockedBitmap;
        this.colorProfile = colorProfile?.CreateRef() ?? default(TPixel).PixelFormat.TryCreateDefaultColorProfile();
    }

    /// <summary>
    /// Wraps the bitmap (a reference of its own is taken) with the given profile, as the untyped
    /// wrapper does.
    /// </summary>
    public IccBitmap(IBitmap<TPixel> bitmapToWrap, IColorProfile? colorProfile = null)
    {
        if (bitmapToWrap is ILockedBitmap<TPixel> lockedBitmap)
        {
            this.bitmap = lockedBitmap.CreateRef<ILockedBitmap<TPixel>>();
            this.bitmapLock = (ILockedBitmap<TPixel>)this.bitmap;
        }
        else
        {
            this.bitmap = bitmapToWrap.CreateRef<IBitmap<TPixel>>();
            this.bitmapLock = bitmapToWrap.Lock(BitmapLockOptions.ReadWrite);
        }

        this.colorProfile = colorProfile?.CreateRef() ?? bitmapToWrap.PixelFormat.TryCreateDefaultColorProfile();
    }
}
