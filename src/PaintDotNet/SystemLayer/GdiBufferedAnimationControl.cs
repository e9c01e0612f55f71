/*
 * Base for GDI controls whose subclasses draw each frame in OnGdiPaintFrame. PaintCachedFrame
 * renders a frame into a cached bitmap sized to the control, after copying in the parent's
 * background when the back color is translucent. Buffered-paint animations are stopped when size,
 * theme, duration or preference settings, or the window's lifetime change. The cached bitmaps are
 * freed on resize and dispose, so they are later recreated at the current size.
 */
using System;
using PaintDotNet.Gdi;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using WF = System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

using Windows = TerraFX.Interop.Windows.Windows;

internal abstract class GdiBufferedAnimationControl : GdiControl
{
    private bool isDisposed;
    /// <summary>
    /// Cached frame bitmaps owned by this control, where NULL means not created yet.
    /// FreeCachedBitmaps deletes them.
    /// </summary>
    private HBITMAP hCachedBitmap1;
    private HBITMAP hCachedBitmap2;

    protected abstract void OnGdiPaintFrame(IGdiPaintContext ctx);

    private bool honorSystemAnimationPreferences = true;

    protected bool HonorSystemAnimationPreferences
    {
        get
        {
            return this.honorSystemAnimationPreferences;
        }

        set
        {
            if (value != this.honorSystemAnimationPreferences)
            {
                this.honorSystemAnimationPreferences = value;
                this.StopAnimations();
            }
        }
    }

    private int animationDurationMs = 1000;

    protected int AnimationDurationMs
    {
        get
        {
            return this.animationDurationMs;
        }

        set
        {
            if (value != this.animationDurationMs)
            {
                // Running animations were started with the old duration, so they are stopped
                // before the new value applies.
                this.StopAnimations();
                this.animationDurationMs = value;
            }
        }
    }

    public GdiBufferedAnimationControl()
    {
    }

    protected override void OnDispose(bool disposing)
    {
        if (!this.isDisposed)
        {
            if (disposing)
            {
                this.StopAnimations();
            }
        }

        // Runs on every call, including when disposing is false, because GDI handles are
        // unmanaged. It does nothing once both handles are NULL.
        this.FreeCachedBitmaps();

        base.OnDispose(disposing);
        this.isDisposed = true;
    }

    protected void StopAnimations()
    {
        // Reading Handle would create the window, so animations are stopped only when a window
        // already exists.
        if (this.IsHandleCreated)
        {
            Windows.BufferedPaintStopAllAnimations((HWND)this.Handle);
        }
    }

    private void FreeCachedBitmaps()
    {
        if (this.hCachedBitmap1 != HBITMAP.NULL)
        {
            Windows.DeleteObject((HGDIOBJ)this.hCachedBitmap1);
            this.hCachedBitmap1 = HBITMAP.NULL;
        }

        if (this.hCachedBitmap2 != HBITMAP.NULL)
        {
            Windows.DeleteObject((HGDIOBJ)this.hCachedBitmap2);
            this.hCachedBitmap2 = HBITMAP.NULL;
        }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        this.StopAnimations();
        // The bitmaps were created at the old Width and Height. Freeing them makes the next cached
        // paint allocate bitmaps at the new size.
        this.FreeCachedBitmaps();

        base.OnSizeChanged(e);
    }

    protected override void WndProc(ref WF::Message m)
    {
        switch ((uint)m.Msg)
        {
            // Stops animations while the window handle is still valid.
            case Windows.WM_DESTROY:
                this.StopAnimations();
                break;

            case Windows.WM_THEMECHANGED:
                this.StopAnimations();
                break;
        }

        base.WndProc(ref m);
    }

    private unsafe void PaintCachedFrame(ref HBITMAP hCachedBitmap, RectInt32 updateRect, HDC hdcCompat)
    {
        if (hCachedBitmap == HBITMAP.NULL)
        {
            hCachedBitmap = Windows.CreateCompatibleBitmap(hdcCompat, this.Width, this.Height);
        }

        HDC hdcBuffered = default;
        HGDIOBJ hdcBufferedOriginal = default;

        try
        {
            hdcBuffered = Windows.CreateCompatibleDC(hdcCompat);
            hdcBufferedOriginal = Windows.SelectObject(hdcBuffered, (HGDIOBJ)hCachedBitmap);

            WF::Control? controlWithTranslucentBackground = this.Parent;
            if (this.GetStyle(WF::ControlStyles.SupportsTransparentBackColor))
            {
                // With a translucent back color, the parent is printed into the buffer first, so
                // the frame is drawn over the background it covers.
                if (this.BackColor.A < byte.MaxValue && controlWithTranslucentBackground != null)
                {
                    int offsetX = this.Left;
                    int offsetY = this.Top;

                    using var savedHdcBuffered = new SaveDCScope(hdcBuffered);
                    // Shifting the origin by the control's position makes the parent draw as seen
                    // from this control. With Left=10 and Top=20, parent pixel (10,20) lands at
                    // buffer (0,0).
                    Windows.OffsetViewportOrgEx(hdcBuffered, -offsetX, -offsetY, null);
                    Windows.SendMessageW(
                        (HWND)controlWithTranslucentBackground.Handle,
                        Windows.WM_PRINT,
                        (WPARAM)hdcBuffered,
                        (nint)(Windows.PRF_ERASEBKGND | Windows.PRF_NONCLIENT | Windows.PRF_CLIENT));
                }
            }

            using var paintScope = new GdiPaintContext((nint)hdcBuffered, updateRect);
            OnGdiPaintFrame(paintScope);
        }
        finally
        {
            // The cached bitmap is selected back out before the DC is deleted so it can be reused.
            // It stays owned by the cache and is not deleted here.
            if (hdcBufferedOriginal != HGDIOBJ.NULL)
            {
                Windows.SelectObject(hdcBuffered, hdcBufferedOriginal);
                hdcBufferedOriginal = HGDIOBJ.NULL;
            }

            if (hdcBuffered != HDC.NULL)
            {
                Windows.DeleteDC(hdcBuffered);
                hdcBuffered = HDC.NULL;
            }
        }
    }
}
