/*
 * Paints an owner control through uxtheme's buffered-paint animation, so each repaint fades from
 * the previous frame to the new one. Each Paint first lets a running animation draw its next step.
 * Only when no animation is running does it start a new one: the "from" DC is filled from the
 * first cached bitmap, the "to" DC from a freshly painted second bitmap, and then the two are
 * swapped so the new frame becomes the next start. The two cached bitmap fields, the duration and
 * the reset flag are state shared across calls. CopyCachedFrame blits a cached bitmap onto a
 * target DC through a temporary memory DC.
 */
using PaintDotNet.UI;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed partial class GdiBufferedAnimationHandler<TOwnerControl>
{
    /// <summary>
    /// Paints the owner through the system's buffered-paint animation: while an animation runs its
    /// next step is rendered; otherwise a new animation is begun from the last painted frame (kept in
    /// the first cached bitmap) to a newly painted one (drawn into the second, then the two swap), so
    /// that the system fades between them over <see cref="AnimationDurationMs"/>.
    /// </summary>
    private unsafe void Paint(object? sender, PaintEventArgs e)
    {
        // Reading Handle creates the window handle if it does not exist yet.
        HWND hwnd = (HWND)this.ownerControl.Handle;
        Rectangle clientRect = this.ownerControl.ClientRectangle;
        // An empty client area returns before the HDC is taken, so the caches are not swapped and
        // the duration is not reset.
        if (clientRect.Width <= 0 || clientRect.Height <= 0)
        {
            return;
        }

        // The HDC locks e.Graphics until ReleaseHdc in the outer finally, which also runs on every
        // early return below.
        nint hdc = e.Graphics.GetHdc();
        try
        {
            // A nonzero result means the system drew the current step of a running animation; no
            // new animation starts and the caches stay as they are.
            if (UxThemeAnimation.BufferedPaintRenderAnimation(hwnd, hdc) != 0)
            {
                return;
            }

            int durationMs = this.animationDurationMs;
            // When the system's client-area animation is turned off, the transition gets a zero
            // duration.
            if (this.honorSystemAnimationPreferences && !SystemParameters.ClientAreaAnimation)
            {
                durationMs = 0;
            }

            UxThemeAnimation.BP_ANIMATIONPARAMS animationParams = default;
            animationParams.cbSize = (uint)sizeof(UxThemeAnimation.BP_ANIMATIONPARAMS);
            animationParams.style = UxThemeAnimation.BPAS_LINEAR;
            // The value is clamped before the unsigned cast: a duration of -5 would otherwise
            // become 4294967291 milliseconds.
            animationParams.dwDuration = (uint)Math.Max(0, durationMs);

            RECT rcTarget = new() { left = clientRect.Left, top = clientRect.Top, right = clientRect.Right, bottom = clientRect.Bottom };
            nint hdcFrom;
            nint hdcTo;
            nint hAnimationBuffer = UxThemeAnimation.BeginBufferedAnimation(
                hwnd,
                hdc,
                &rcTarget,
                UxThemeAnimation.BPBF_COMPATIBLEBITMAP,
                null,
                &animationParams,
                &hdcFrom,
                &hdcTo);

            // A zero handle means there is no animation buffer; the new frame still goes through
            // the second cache so that, after the swap, it is the start of the next animation.
            if (hAnimationBuffer == 0)
            {
                // No animation could be begun: paint the new frame straight onto the target.
                PaintCachedFrame(ref this.hCachedBitmap2, clientRect, (HDC)hdc);
                CopyCachedFrame(this.hCachedBitmap2, clientRect, (HDC)hdc);
            }
            else
            {
                try
                {
                    if (hdcFrom != 0)
                    {
                        // On the first animation there is no earlier frame, so one is painted to
                        // give the fade a start.
                        if (this.hCachedBitmap1 == HBITMAP.NULL)
                        {
                            PaintCachedFrame(ref this.hCachedBitmap1, clientRect, (HDC)hdcFrom);
                        }

                        CopyCachedFrame(this.hCachedBitmap1, clientRect, (HDC)hdcFrom);
                    }

                    if (hdcTo != 0)
                    {
                        // The "to" frame is always painted fresh into the second cache;
                        // PaintCachedFrame takes the handle by ref, so it can replace it.
                        PaintCachedFrame(ref this.hCachedBitmap2, clientRect, (HDC)hdcTo);
                        CopyCachedFrame(this.hCachedBitmap2, clientRect, (HDC)hdcTo);
                    }
                }
                finally
                {
                    // This sits in a finally so the animation buffer is ended even if painting
                    // throws; the 1 asks for the target to be updated.
                    UxThemeAnimation.EndBufferedAnimation(hAnimationBuffer, 1);
                }
            }

            // The frame just painted is the one the next animation starts from.
            (this.hCachedBitmap1, this.hCachedBitmap2) = (this.hCachedBitmap2, this.hCachedBitmap1);

            // With this flag set, a duration written to animationDurationMs applies to one
            // transition only and then falls back to the default.
            if (this.resetDurationAfterEachAnimationIsInitiated)
            {
                this.animationDurationMs = this.defaultAnimationDurationMs;
            }
        }
        finally
        {
            e.Graphics.ReleaseHdc(hdc);
        }
    }

    private static void CopyCachedFrame(HBITMAP hCachedBitmap, Rectangle rect, HDC hdcTarget)
    {
        HDC hdcMemory = Windows.CreateCompatibleDC(hdcTarget);
        HGDIOBJ hgdiobj = HGDIOBJ.NULL;
        try
        {
            hgdiobj = Windows.SelectObject(hdcMemory, hCachedBitmap);
            // Copies rect's size from the bitmap's origin to rect's position, so the cached bitmap
            // holds the frame at (0,0).
            Windows.BitBlt(hdcTarget, rect.X, rect.Y, rect.Width, rect.Height, hdcMemory, 0, 0, Windows.SRCCOPY);
        }
        finally
        {
            // SelectObject returns NULL on failure, so only a successful selection is undone; the
            // original object goes back in before DeleteDC so the cached bitmap is not left
            // selected into a deleted DC.
            if (hgdiobj != HGDIOBJ.NULL)
            {
                Windows.SelectObject(hdcMemory, hgdiobj);
            }

            Windows.DeleteDC(hdcMemory);
        }
    }
}

// uxtheme's buffered-paint animation, which the interop declarations here do not carry.
file static class UxThemeAnimation
{
    internal const int BPBF_COMPATIBLEBITMAP = 0;
    internal const int BPAS_LINEAR = 1;

    /// <summary>
    /// Sequential layout of four 4-byte fields, 16 bytes in all, which is the size that cbSize
    /// reports.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct BP_ANIMATIONPARAMS
    {
        public uint cbSize;
        /// <summary>
        /// Left zero by the caller.
        /// </summary>
        public uint dwFlags;
        public int style;
        public uint dwDuration;
    }

    /// <summary>
    /// Returns nonzero when a running animation was painted onto hdcTarget.
    /// </summary>
    [DllImport("uxtheme.dll", ExactSpelling = true)]
    internal static extern int BufferedPaintRenderAnimation(HWND hwnd, nint hdcTarget);

    /// <summary>
    /// Returns 0 when no animation can be started; otherwise phdcFrom and phdcTo receive the DCs
    /// for the start and end frames, and the caller checks each of them for 0.
    /// </summary>
    [DllImport("uxtheme.dll", ExactSpelling = true)]
    internal static extern unsafe nint BeginBufferedAnimation(
        HWND hwnd,
        nint hdcTarget,
        RECT* prcTarget,
        int dwFormat,
        void* pPaintParams,
        BP_ANIMATIONPARAMS* pAnimationParams,
        nint* phdcFrom,
        nint* phdcTo);

    [DllImport("uxtheme.dll", ExactSpelling = true)]
    internal static extern int EndBufferedAnimation(nint hbpAnimation, int fUpdateTarget);
}
