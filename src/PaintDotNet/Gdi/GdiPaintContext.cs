using PaintDotNet.Rendering;

namespace PaintDotNet.Gdi;

/// <summary>
/// An IGdiPaintContext over a device context that someone else owns (the paint's, or a memory DC
/// of an off-screen frame): disposing it, or releasing what GetHdc gave, frees nothing.
/// </summary>
internal sealed class GdiPaintContext
    : IGdiPaintContext
{
    private int getHdcCount;

    public GdiPaintContext(nint hdc, RectInt32 updateRect)
    {
        if (hdc == 0)
        {
            throw new ArgumentNullException(nameof(hdc));
        }

        this.Hdc = hdc;
        this.UpdateRect = updateRect;
    }

    public nint Hdc { get; }

    public RectInt32 UpdateRect { get; }

    public nint GetHdc()
    {
        ++this.getHdcCount;
        return this.Hdc;
    }

    /// <summary>
    /// Each call pairs with an earlier GetHdc.
    /// </summary>
    public void ReleaseHdc()
    {
        if (this.getHdcCount == 0)
        {
            throw new InvalidOperationException("ReleaseHdc without GetHdc");
        }

        --this.getHdcCount;
    }

    public void Dispose()
    {
    }
}
