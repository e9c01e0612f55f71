using PaintDotNet.Rendering;
using System;
using System.Windows.Forms;
using TerraFX.Interop.WinRT;
using TerraFX.Interop.Windows;
using static PaintDotNet.Gdi.GdiHelpers;
using static TerraFX.Interop.Windows.Windows;
namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

/// <summary>
/// Exposes <see cref="Control"/> functionality with built-in double buffering.
/// No explicit double buffering approach is required. Instead, implementors simply
/// make use of the provided <see cref="IGdiPaintContext"/> in the
/// <see cref="OnGdiPaintFrame"/> virtual method.
/// </summary>
/// <remarks>
/// This control will update and animate smoothly, but it only exposes the "previous"
/// frame and the "next" frame to implementors. The animation in between is always
/// performed with Windows automatically fading between those two frames with
/// <see cref="EaseMode.InOut"/> alpha blending.
/// </remarks>
internal abstract class GdiBufferedAnimationControl
    : GdiControl
{
    private bool isDisposed;

    private bool honorSystemAnimationPreferences = true;

    private int animationDurationMs = 1000;

    private HBITMAP hCachedBitmap1;
    private HBITMAP hCachedBitmap2;

    /// <summary>
    /// Initializes a new instance of the <see cref="GdiBufferedAnimationControl"/> class.
    /// </summary>
    public GdiBufferedAnimationControl()
    {
    }

    /// <summary>
    /// Implements "Dispose pattern".
    /// </summary>
    protected override void OnDispose(bool disposing)
    {
        // Animations are stopped only on the first, managed dispose, since that touches the window
        // handle.
        if (!isDisposed)
        {
            if (disposing)
            {
                StopAnimations();
            }
        }

        // GDI bitmaps are unmanaged, so they are freed on every dispose path, including
        // finalization.
        FreeCachedBitmaps();

        base.OnDispose(disposing);

        isDisposed = true;
    }

    /// <summary>
    /// Stops double-buffering animations that are still in progress. This is intended
    /// to be used when you know that the content further buffering won't be what the
    /// person expects to see, so such a transition should be seamless.
    /// </summary>
    protected void StopAnimations()
    {
        if (IsHandleCreated)
        {
            Windows.BufferedPaintStopAllAnimations((HWND)Handle);
        }
    }

    /// <summary>
    /// Gets or sets whether animation duration should be altered based on user system preferences.
    /// </summary>
    /// <remarks>
    /// If this is set to true and the user has chosen to turn off general animations in
    /// their Windows system settings, then the animation duration will be set to zero, which will
    /// effectively cause all animations to be instantaneous.
    /// </remarks>
    protected bool HonorSystemAnimationPreferences
    {
        get => honorSystemAnimationPreferences;

        set
        {
            if (value != honorSystemAnimationPreferences)
            {
                honorSystemAnimationPreferences = value;
                // Changing the preference stops running animations so none continues under the old
                // setting.
                StopAnimations();
            }
        }
    }

    /// <summary>
    /// Gets or sets how long, in milliseconds, animations should take to complete. The default value is 1,000 ms (one second).
    /// </summary>
    protected int AnimationDurationMs
    {
        get => animationDurationMs;

        set
        {
            if (value != animationDurationMs)
            {
                // Running animations are stopped before the new duration is stored.
                StopAnimations();
                animationDurationMs = value;
            }
        }
    }

    private void FreeCachedBitmaps()
    {
        if (hCachedBitmap1 != HBITMAP.NULL)
        {
            Windows.DeleteObject(hCachedBitmap1);
            hCachedBitmap1 = HBITMAP.NULL;
        }

        if (hCachedBitmap2 != HBITMAP.NULL)
        {
            Windows.DeleteObject(hCachedBitmap2);
            hCachedBitmap2 = HBITMAP.NULL;
        }
    }

    /// <inheritdoc/>
    protected override void OnSizeChanged(EventArgs e)
    {
        // Cached frames are sized to the control, so they become stale on resize and are dropped
        // to be recreated at the new size.
        StopAnimations();
        FreeCachedBitmaps();

        base.OnSizeChanged(e);
    }

    protected abstract void OnGdiPaintFrame(IGdiPaintContext ctx);

    /// <inheritdoc/>
    protected override void WndProc(ref Message m)
    {
        switch ((uint)m.Msg)
        {
            case WM_DESTROY:
            case WM_THEMECHANGED:
                // Buffered-paint animations are tied to the window and theme, so they are stopped
                // before the handle goes away or the theme changes.
                StopAnimations();
                break;
        }

        base.WndProc(ref m);
    }

    private unsafe void PaintCachedFrame(ref HBITMAP hCachedBitmap, RectInt32 updateRect, HDC hdcCompat)
    {
        if (hCachedBitmap == HBITMAP.NULL)
        {
            // The cached bitmap is created lazily at the control's full size and reused until
            // freed.
            hCachedBitmap = Windows.CreateCompatibleBitmap(hdcCompat, Width, Height);
        }

        HDC hdcMemory = HDC.NULL;
        HGDIOBJ hgdiobj = HGDIOBJ.NULL;

        try
        {
            hdcMemory = Windows.CreateCompatibleDC(hdcCompat);

            if (hdcMemory == HDC.NULL)
            {
                // With no memory DC the frame is skipped; the finally block still runs, and the
                // cached bitmap is kept.
                return;
            }

            hgdiobj = Windows.SelectObject(hdcMemory, hCachedBitmap);

            Control? parent = Parent;

            if (GetStyle(ControlStyles.SupportsTransparentBackColor))
            {
                // When BackColor is not fully opaque, have the parent print itself into
                // the memory DC, offset to this control's position, so that it shows
                // through the transparent areas of the frame.
                if (BackColor.A < byte.MaxValue
                    && parent is not null)
                {
                    int parentOffsetX = Left;
                    int parentOffsetY = Top;

                    // The saved DC state restores the viewport origin when the scope ends, before
                    // the frame itself is painted at the normal origin.
                    using var saveTmpDCScope = new SaveDCScope(hdcMemory);

                    Windows.OffsetViewportOrgEx(
                        hdcMemory,
                        -parentOffsetX,
                        -parentOffsetY,
                        null);

                    if (parent.IsHandleCreated)
                    {
                        Windows.SendMessageW(
                            hWnd: (HWND)parent.Handle,
                            Msg: WM_PRINT,
                            wParam: (WPARAM)hdcMemory,
                            lParam: (LPARAM)(PRF_NONCLIENT | PRF_CLIENT | PRF_ERASEBKGND));
                    }
                }
            }

            using GdiPaintContext paintCtx = new((nint)hdcMemory, updateRect);
            OnGdiPaintFrame(paintCtx);
        }
        finally
        {
            if (hgdiobj != HGDIOBJ.NULL)
            {
                // The original object is selected back so the cached bitmap is not deleted while
                // still selected into the DC.
                Windows.SelectObject(hdcMemory, hgdiobj);
                hgdiobj = HGDIOBJ.NULL;
            }

            if (hdcMemory != HDC.NULL)
            {
                Windows.DeleteDC(hdcMemory);
                hdcMemory = HDC.NULL;
            }
        }
    }
}
