using System;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The drawing arguments of a classic effect over one surface: a GDI+ Graphics that draws straight
/// into the surface's pixels (no copy). ColorBgra's byte order (B, G, R, A, straight alpha) is
/// GDI+'s 32 bits-per-pixel ARGB format. The bitmap and Graphics are made on first use; disposing
/// frees them but not the surface, which stays the caller's.
/// </summary>
public sealed class RenderArgs
    : IDisposable
{
    private ISurfaceRef<ColorBgra>? surface;
    private System.Drawing.Bitmap? bitmap;
    private System.Drawing.Graphics? graphics;

    public RenderArgs(ISurfaceRef<ColorBgra> surface)
    {
        ArgumentNullException.ThrowIfNull(surface);
        this.surface = surface;
    }

    public System.Drawing.Graphics Graphics
    {
        get
        {
            if (this.graphics is null)
            {
                this.graphics = System.Drawing.Graphics.FromImage(GetBitmap());
            }

            return this.graphics;
        }
    }

    private unsafe System.Drawing.Bitmap GetBitmap()
    {
        ISurfaceRef<ColorBgra> surface = this.surface ?? throw new ObjectDisposedException(nameof(RenderArgs));

        if (this.bitmap is null)
        {
            this.bitmap = new System.Drawing.Bitmap(
                surface.Width,
                surface.Height,
                surface.Stride,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb,
                (IntPtr)surface.Scan0);
        }

        return this.bitmap;
    }

    public void Dispose()
    {
        // The Graphics draws into the bitmap, so it goes first.
        this.graphics?.Dispose();
        this.graphics = null;
        this.bitmap?.Dispose();
        this.bitmap = null;
        this.surface = null;
    }
}
