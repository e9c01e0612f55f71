using PaintDotNet.HighDpi;
using PaintDotNet.Rendering;
using PaintDotNet.UI;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

using RECT = TerraFX.Interop.Windows.RECT;
using DpiAwarenessContext = PaintDotNet.HighDpi.DpiAwarenessContext;

namespace PaintDotNet.SystemLayer
{
    internal static partial class UIHelpers
    {
        internal static int GetSystemMetric(NativeSystemMetric metric)
        {
            return GetSystemMetrics((int)metric);
        }

        /// <summary>
        /// Gets the screen coordinates of the window's rectangle, in the given DPI awareness
        /// context if one is given, else in the thread's current one.
        /// </summary>
        internal static unsafe RectInt32 GetWindowRect2(nint hwnd, DpiAwarenessContext? dpiAwarenessContext)
        {
            using var setThreadDpiScope = dpiAwarenessContext is not null
                ? new SetThreadDpiAwarenessContextScope(dpiAwarenessContext.Value)
                : default;

            RECT rect;
            if (!GetWindowRect((HWND)hwnd, &rect))
            {
                WindowsUtil.ThrowWin32Error("GetWindowRect returned FALSE", Marshal.GetLastSystemError());
            }

            return RectInt32.FromEdges(rect.left, rect.top, rect.right, rect.bottom);
        }

        /// <summary>
        /// Maps rectangles from one window's coordinates to another's, as MapWindowPoints does for
        /// a RECT: each rectangle is passed as its own two points, so that a mirrored (right to
        /// left) window swaps its left and right edges.
        /// </summary>
        internal static IReadOnlyList<RectInt32> MapWindowRects2(
            nint hwndFrom,
            nint hwndTo,
            ReadOnlySpan<RectInt32> rectsFrom,
            DpiAwarenessContext? dpiAwarenessContext = default)
        {
            using var setThreadDpiScope = dpiAwarenessContext is not null
                ? new SetThreadDpiAwarenessContextScope(dpiAwarenessContext.Value)
                : default;

            RectInt32[] rectBuffer = ArrayPool<RectInt32>.Shared.Rent(rectsFrom.Length);

            for (int i = 0; i < rectsFrom.Length; ++i)
            {
                RectInt32 rectFrom = rectsFrom[i];
                RECT rect = new RECT { left = rectFrom.Left, top = rectFrom.Top, right = rectFrom.Right, bottom = rectFrom.Bottom };
                int result;

                unsafe
                {
                    Marshal.SetLastSystemError(0);
                    result = MapWindowPoints((HWND)hwndFrom, (HWND)hwndTo, (POINT*)&rect, 2);
                }

                if (result == 0)
                {
                    int hr = Marshal.GetLastSystemError();

                    if (hr != 0)
                    {
                        WindowsUtil.ThrowWin32Error("MapWindowPoints returned 0", hr);
                    }
                }

                rectBuffer[i] = RectInt32.FromEdges(rect.left, rect.top, rect.right, rect.bottom);
            }

            return new ArraySegment<RectInt32>(rectBuffer, 0, rectsFrom.Length);
        }

        /// <summary>
        /// Converts the points in place through DpiHelpers, whose HwndCoordinateConversion has the
        /// same values as this one.
        /// </summary>
        internal static void ConvertBetweenHwndCoordinateSpaces(
            nint hwnd,
            HwndCoordinateConversion conversion,
            Span<Point2Double> points)
        {
            DpiHelpers.ConvertBetweenHwndCoordinateSpaces(hwnd, (HighDpi.HwndCoordinateConversion)conversion, points);
        }

        /// <summary>
        /// The top-level windows of the calling thread, in the order EnumThreadWindows gives them.
        /// </summary>
        private static unsafe List<HWND> GetThreadWindows()
        {
            List<HWND> list = [];
            GCHandle handle = GCHandle.Alloc(list);

            try
            {
                EnumThreadWindows(GetCurrentThreadId(), &EnumThreadWindowsCallback, (LPARAM)GCHandle.ToIntPtr(handle));
            }
            finally
            {
                handle.Free();
            }

            return list;
        }

        private static DialogResult MessageBoxViaTaskDialog(
            IWin32Window? parent,
            string? text,
            string? caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            return Win32MessageBox.MessageBoxViaTaskDialog(parent, text, caption, buttons, icon);
        }

        /// <summary>
        /// Paints the control through a buffered paint so that the area over glass gets an
        /// opaque alpha: the control draws itself into the buffer by WM_PRINTCLIENT (GDI
        /// drawing through WM_PAINT would leave the alpha at zero), the buffer's alpha is set
        /// to 255 over the update rectangle, and the buffer is copied to the window.
        /// </summary>
        internal static unsafe void PaintBufferedOverGlass(nint hWnd)
        {
            HWND hwnd = (HWND)hWnd;
            PAINTSTRUCT ps = default;
            HDC hdc = BeginPaint(hwnd, &ps);

            if (hdc == HDC.NULL)
            {
                return;
            }

            try
            {
                if (ps.rcPaint.right <= ps.rcPaint.left || ps.rcPaint.bottom <= ps.rcPaint.top)
                {
                    return;
                }

                BP_PAINTPARAMS paintParams = default;
                paintParams.cbSize = (uint)sizeof(BP_PAINTPARAMS);
                paintParams.dwFlags = BPPF_ERASE;

                HDC hdcBuffer;
                nint hBufferedPaint = BeginBufferedPaint(hdc, &ps.rcPaint, BP_BUFFERFORMAT.BPBF_TOPDOWNDIB, &paintParams, &hdcBuffer);
                LPARAM printFlags = (LPARAM)(nint)(PRF_CLIENT | PRF_ERASEBKGND);

                if (hBufferedPaint == 0)
                {
                    // No buffer: the control draws straight into the window's DC.
                    SendMessageW(hwnd, WM_PRINTCLIENT, (WPARAM)(nuint)(nint)hdc, printFlags);
                    return;
                }

                try
                {
                    SendMessageW(hwnd, WM_PRINTCLIENT, (WPARAM)(nuint)(nint)hdcBuffer, printFlags);
                    BufferedPaintSetAlpha(hBufferedPaint, &ps.rcPaint, 255);
                }
                finally
                {
                    EndBufferedPaint(hBufferedPaint, true);
                }
            }
            finally
            {
                EndPaint(hwnd, &ps);
            }
        }

        private sealed partial class GlassSubclass<TControl>
            where TControl : Control
        {
            private void OnWmPaint(ref Message m) => PaintBufferedOverGlass(m.HWnd);
        }
    }
}
