using PaintDotNet.Rendering;
using PaintDotNet;

namespace PaintDotNet.Imaging;

// Members as forwarded by the proxies.
public interface IBitmap
    : IBitmapSource
{
    Vector2Double Resolution { get; set; }

    IBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions);

    void SetPalette(IPalette palette);
}
