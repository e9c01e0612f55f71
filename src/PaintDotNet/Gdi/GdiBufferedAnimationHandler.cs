using PaintDotNet.CodeAnalysis;
using PaintDotNet.Rendering;
using System;
using System.ComponentModel;
using System.Drawing;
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
/// <see cref="IGdiBufferedAnimationHost.GdiPaintAnimationFrame(IGdiPaintContext)"/> virtual method.
/// </summary>
/// <remarks>
/// This control will update and animate smoothly, but it only exposes the "previous"
/// frame and the "next" frame to implementors. The animation in between is always
/// performed with Windows automatically fading between those two frames with
/// <see cref="EaseMode.InOut"/> alpha blending.
/// </remarks>
internal sealed partial class GdiBufferedAnimationHandler<TOwnerControl>
    : Disposable
    where TOwnerControl : Control, IGdiBufferedAnimationHost
{
    private bool honorSystemAnimationPreferences = true;

    private HBITMAP hCachedBitmap1;
    private HBITMAP hCachedBitmap2;
    private int animationDurationMs;
    private int defaultAnimationDurationMs;
    private readonly Control ownerControl;
    private bool resetDurationAfterEachAnimationIsInitiated = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="GdiBufferedAnimationHandler{TOwnerControl}"/> class.
    /// </summary>
    public GdiBufferedAnimationHandler(TOwnerControl ownerControl)
    {
        this.ownerControl = ownerControl;
        // The handler paints through the owner's Paint event and unsubscribes in Dispose.
        this.ownerControl.Paint += Paint;
    }

    /// <summary>
    /// Implements "Dispose pattern".
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.ownerControl.Paint -= Paint;
        }

        Control? ownerControl = this.ownerControl;
        // The window handle may only be used from the owning thread, so animations are stopped
        // only when no invoke is required.
        if (ownerControl is not null && !ownerControl.InvokeRequired)
        {
            StopAnimations();
        }

        FreeCachedBitmaps();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Gets or sets whether animation duration should be altered based on user system preferences.
    /// </summary>
    /// <remarks>
    /// If this is set to true and the user has chosen to turn off general animations in
    /// their Windows system settings, then the animation duration will be set to zero, which will
    /// effectively cause all animations to be instantaneous.
    /// </remarks>
    public bool HonorSystemAnimationPreferences
    {
        get => honorSystemAnimationPreferences;

        set
        {
            if (honorSystemAnimationPreferences != value)
            {
                honorSystemAnimationPreferences = value;
                StopAnimations();
            }
        }
    }

    /// <summary>
    /// Gets or sets how long, in milliseconds, animations should take to complete.
    /// If <see cref="ResetDurationAfterEachAnimationIsInitiated"/> is true, the duration will
    /// reset to <see cref="DefaultAnimationDurationMs"/>.
    /// </summary>
    public int AnimationDurationMs
    {
        get => animationDurationMs;

        set
        {
            if (animationDurationMs != value)
            {
                StopAnimations();
                animationDurationMs = value;
            }
        }
    }

    public int DefaultAnimationDurationMs
    {
        get => defaultAnimationDurationMs;

        set
        {
            defaultAnimationDurationMs = value;
            // Setting the default also sets the current duration, which stops running animations
            // when the value changes.
            AnimationDurationMs = value;
        }
    }

    [DefaultValue(true)]
    public bool ResetDurationAfterEachAnimationIsInitiated
    {
        get => resetDurationAfterEachAnimationIsInitiated;
        set => resetDurationAfterEachAnimationIsInitiated = value;
    }

    /// <summary>
    /// Stops double-buffering animations that are still in progress. This is intended
    /// to be used when you know that the content further buffering won't be what the
    /// person expects to see, so such a transition should be seamless.
    /// </summary>
    public void StopAnimations()
    {
        if (ownerControl.IsHandleCreated)
        {
            Windows.BufferedPaintStopAllAnimations((HWND)ownerControl.Handle);
        }
    }

    public void FreeCachedBitmaps()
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

    public bool RelayWndProc(ref Message m)
    {
        switch ((uint)m.Msg)
        {
            case WM_DESTROY:
            case WM_THEMECHANGED:
                StopAnimations();
                break;
        }

        // This always returns false, so the owner goes on to handle every message itself.
        return false;
    }

    private unsafe void PaintCachedFrame(ref HBITMAP hCachedBitmap, Rectangle updateRect, HDC hdcCompat)
    {
        if (hCachedBitmap == HBITMAP.NULL)
        {
            // The cached bitmap takes the size of the first update rectangle it is created for and
            // keeps it until freed.
            hCachedBitmap = Windows.CreateCompatibleBitmap(hdcCompat, updateRect.Width, updateRect.Height);
        }

        HDC hdcMemory = HDC.NULL;
        HGDIOBJ hgdiobj = HGDIOBJ.NULL;

        try
        {
            hdcMemory = Windows.CreateCompatibleDC(hdcCompat);
            hgdiobj = Windows.SelectObject(hdcMemory, hCachedBitmap);

            Control? parent = ownerControl.Parent;

            if (((IGdiBufferedAnimationHost)ownerControl)
                .GetStyle(ControlStyles.SupportsTransparentBackColor))
            {
                // When BackColor is not fully opaque, have the parent print itself into
                // the memory DC, offset to the owner control's position, so that it shows
                // through the transparent areas of the frame.
                if (ownerControl.BackColor.A < byte.MaxValue
                    && parent is not null)
                {
                    int parentOffsetX = ownerControl.Left;
                    int parentOffsetY = ownerControl.Top;

                    using var saveTmpDCScope = new SaveDCScope(hdcMemory);
                    // The viewport shift lines up the parent's painting with the owner's position
                    // inside it.
                    Windows.OffsetViewportOrgEx(hdcMemory, -parentOffsetX, -parentOffsetY, null);

                    Windows.SendMessageW(
                        hWnd: (HWND)parent.Handle,
                        Msg: WM_PRINT,
                        wParam: (WPARAM)hdcMemory,
                        lParam: (LPARAM)(PRF_NONCLIENT | PRF_CLIENT | PRF_ERASEBKGND));
                }
            }

            using GdiPaintContext paintCtx = new((nint)hdcMemory, (RectInt32)updateRect);
            ((IGdiBufferedAnimationHost)ownerControl).GdiPaintAnimationFrame(paintCtx);
        }
        finally
        {
            if (hgdiobj != HGDIOBJ.NULL)
            {
                Windows.SelectObject(hdcMemory, hgdiobj);
            }

            if (hdcMemory != HDC.NULL)
            {
                Windows.DeleteDC(hdcMemory);
            }
        }
    }
}
