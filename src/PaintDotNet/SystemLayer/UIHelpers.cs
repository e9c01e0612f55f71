/*
 * Wraps Win32, DWM, UxTheme, shell and registry calls as static helpers for a WinForms UI. It
 * covers screen DPI scale, point and rect mapping between window coordinate spaces, key and mouse
 * button state, pen and touch feedback, nested redraw suspension, layered opacity, dark mode,
 * backdrop and corner attributes, stock icons, and theme and accent colour detection. Shared state
 * sits in lock-guarded dictionaries (redraw depths, subclassed windows, stock icon handles) and in
 * a cached visual style category that the UserPreferenceChanged handler clears. BeginModalUIFrame
 * disables the owner's ancestor, subclasses the thread's windows so the frame controls the cursor,
 * hands an IModalUIFrame to a continuation, then pumps messages until the frame closes or WM_QUIT
 * arrives.
 */
using Microsoft.Win32;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.HighDpi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

using POINT = TerraFX.Interop.Windows.POINT;
using RECT = TerraFX.Interop.Windows.RECT;
using DpiAwarenessContext = PaintDotNet.HighDpi.DpiAwarenessContext;

namespace PaintDotNet.SystemLayer
{
    internal static partial class UIHelpers
    {
        /// <summary>
        /// Guards cachedVisualStyleCategory, which is cleared from the UserPreferenceChanged
        /// handler and lazily filled by the VisualStyleCategory getter, so the two never
        /// interleave.
        /// </summary>
        private static readonly System.Threading.Lock sync = new();

        /// <summary>
        /// Horizontal pixels per logical inch of the screen, read once when the type is first used.
        /// </summary>
        private static readonly int logPixels;
        /// <summary>
        /// logPixels relative to the 96 baseline; for example 144 gives 1.5 and 120 gives 1.25.
        /// </summary>
        private static readonly float uiScale;

        /// <summary>
        /// Runs once per process, before any member is used, so the two fields reflect the DPI
        /// reported at that moment and never change afterwards.
        /// </summary>
        static UIHelpers()
        {
            logPixels = GetDeviceCaps(LOGPIXELSX);
            uiScale = logPixels / 96.0f;

            // The handler stays attached for the life of the process; every user preference change
            // drops the cached visual style category so the next read recomputes it.
            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }

        private static void OnUserPreferenceChanged(object sender, EventArgs e)
        {
            InvalidateCachedVisualStyleCategory();
        }

        /// <summary>
        /// Queries LOGPIXELSX again on every call instead of returning uiScale, so the result
        /// follows whatever the screen DC reports now; 192 gives 2.0.
        /// </summary>
        internal static float GetUIScaleFactor()
        {
            return GetDeviceCaps(LOGPIXELSX) / 96.0f;
        }

        /// <summary>
        /// Acquires the screen DC by passing a null window to GetDC, reads one capability, and
        /// releases the DC in finally on every path once it was obtained.
        /// </summary>
        private static int GetDeviceCaps(int nIndex)
        {
            HDC hdc = HDC.NULL;

            try
            {
                hdc = GetDC(HWND.NULL);

                // A NULL DC leaves hdc unchanged, so after the throw the finally block skips
                // ReleaseDC.
                if (hdc == HDC.NULL)
                {
                    throw new Win32Exception("GetDC returned NULL");
                }

                int result = TerraFX.Interop.Windows.Windows.GetDeviceCaps(hdc, nIndex);

                return result;
            }
            finally
            {
                if (hdc != HDC.NULL)
                {
                    ReleaseDC(HWND.NULL, hdc);
                }
            }
        }

        /// <summary>
        /// Gets the screen coordinates of the window's rectangle.
        /// </summary>
        internal static RectInt32 GetWindowRect2(IWin32Window window, DpiAwarenessContext? dpiAwarenessContext)
        {
            // Forwards the window's handle and the optional DPI context to the handle-based
            // overload.
            return GetWindowRect2(window.Handle, dpiAwarenessContext);
        }

        /// <summary>
        /// Converts (maps) a set of points from a coordinate space relative to one window, to a coordinate space relative to another window.
        /// </summary>
        /// <remarks>
        /// If <paramref name="dpiAwarenessContext"/> is specified, the thread's DPI awareness context is set to it for the duration of the call.
        /// </remarks>
        internal static IReadOnlyList<Point2Int32> MapWindowPoints2(
            nint hwndFrom,
            nint hwndTo,
            ReadOnlySpan<Point2Int32> pointsFrom,
            DpiAwarenessContext? dpiAwarenessContext = default)
        {
            // A scope is only created when a context is supplied; it is disposed when the method
            // returns, after MapWindowPoints has run under that context. With no context a default
            // scope value is used and no new context is set.
            using var setThreadDpiScope = dpiAwarenessContext is not null
                ? new SetThreadDpiAwarenessContextScope(dpiAwarenessContext.Value)
                : default;

            // The pool may hand back a longer array, so the span is cut to exactly
            // pointsFrom.Length and only the caller's points are converted; the same array later
            // backs the returned list.
            Point2Int32[] pointBuffer = ArrayPool<Point2Int32>.Shared.Rent(pointsFrom.Length);
            Span<Point2Int32> span = pointBuffer.AsSpan(0, pointsFrom.Length);
            // MapWindowPoints converts in place, so the caller's span is copied first and stays
            // untouched.
            pointsFrom.CopyTo(span);

            int result;

            unsafe
            {
                // Pinning keeps the buffer address fixed during the native call; the cast to
                // POINT* relies on Point2Int32 being laid out as two 32-bit integers like POINT.
                fixed (Point2Int32* pPointBuffer = span)
                {
                    // Clearing the last error first means a nonzero code read after a 0 result
                    // really came from this call, not from an earlier one.
                    Marshal.SetLastSystemError(0);
                    result = MapWindowPoints(
                        (HWND)hwndFrom,
                        (HWND)hwndTo,
                        (POINT*)pPointBuffer,
                        (uint)span.Length);
                }
            }

            // "If the function succeeds, the low-order word of the return value is the number of pixels added to the
            // horizontal coordinate of each source point in order to compute the horizontal coordinate of each
            // destination point."
            // A return value of 0 is therefore only an error if the last error code is set.
            if (result == 0)
            {
                // Example: mapping between two windows whose client origins coincide returns 0
                // with last error 0, so no exception is thrown and the points come back unchanged.
                int hr = Marshal.GetLastSystemError();

                if (hr != 0)
                {
                    WindowsUtil.ThrowWin32Error("MapWindowPoints returned 0", hr);
                }
            }

            // The segment exposes only the first pointsFrom.Length entries of the rented array;
            // for an empty input it has a count of 0.
            ArraySegment<Point2Int32> resultList = new ArraySegment<Point2Int32>(pointBuffer, 0, pointsFrom.Length);
            return resultList;
        }

        /// <summary>
        /// Wraps the point in a one-element span, runs the list overload and returns its only
        /// element, with the same DPI scoping and error handling.
        /// </summary>
        internal static Point2Int32 MapWindowPoint2(
            nint hwndFrom,
            nint hwndTo,
            Point2Int32 pointFrom,
            DpiAwarenessContext? dpiAwarenessContext = default)
        {
            ReadOnlySpan<Point2Int32> pointsFrom = [pointFrom];
            IReadOnlyList<Point2Int32> results = MapWindowPoints2(hwndFrom, hwndTo, pointsFrom, dpiAwarenessContext);
            return results[0];
        }

        /// <summary>
        /// Wraps the rect in a one-element span, passes it to MapWindowRects2 and returns the
        /// single mapped element.
        /// </summary>
        internal static RectInt32 MapWindowRect2(
            nint hwndFrom,
            nint hwndTo,
            RectInt32 rectFrom,
            DpiAwarenessContext? dpiAwarenessContext = default)
        {
            ReadOnlySpan<RectInt32> rectsFrom = [rectFrom];
            IReadOnlyList<RectInt32> results = MapWindowRects2(hwndFrom, hwndTo, rectsFrom, dpiAwarenessContext);
            return results[0];
        }

        /// <summary>
        /// Maps a point linearly from one rect to another by its relative position. Example:
        /// fromBounds at (0,0) size 100x100, toBounds at (10,20) size 200x50, point (50,50) gives x
        /// = 50*200/100+10 = 110 and y = 50*50/100+20 = 45. A fromBounds of zero width or height
        /// divides by zero in double arithmetic and yields a non-finite coordinate.
        /// </summary>
        private static Point2Double TransformPointBetweenScaledBounds(
            RectDouble fromBounds,
            Point2Double fromPoint,
            RectDouble toBounds)
        {
            return new Point2Double(
                ((fromPoint.X - fromBounds.Left) * toBounds.Width / fromBounds.Width)
                    + toBounds.Left,
                ((fromPoint.Y - fromBounds.Top) * toBounds.Height / fromBounds.Height)
                    + toBounds.Top);
        }

        /// <summary>
        /// The span overload writes converted values back into the span, so the single point is
        /// placed in a stack span, converted in place and read back from index 0.
        /// </summary>
        internal static Point2Double ConvertBetweenHwndCoordinateSpaces(
            nint hwnd,
            HwndCoordinateConversion conversion,
            Point2Double logicalPoint)
        {
            Span<Point2Double> points = stackalloc Point2Double[] { logicalPoint };
            ConvertBetweenHwndCoordinateSpaces(hwnd, conversion, points);
            return points[0];
        }

        /// <summary>
        /// Converts the center of the given pixel and rounds the result back to a pixel.
        /// </summary>
        internal static Point2Int32 ConvertBetweenHwndCoordinateSpaces(
            nint hwnd,
            HwndCoordinateConversion conversion,
            Point2Int32 logicalPoint)
        {
            // Converting the pixel's center rather than its corner keeps rounding symmetric.
            // Example: pixel (3,4) becomes (3.5,4.5); if the conversion scales by 1.5 that becomes
            // (5.25,6.75), minus 0.5 gives (4.75,6.25), which rounds to pixel (5,6).
            Point2Double pointDouble = new(
                logicalPoint.X + 0.5,
                logicalPoint.Y + 0.5);

            // AwayFromZero only matters at exact halves: 2.5 becomes 3 and -2.5 becomes -3,
            // instead of banker's rounding to 2 and -2.
            Point2Int32 resultRounded = Point2Int32.Round(
                ConvertBetweenHwndCoordinateSpaces(hwnd, conversion, pointDouble) - new Vector2Double(0.5, 0.5),
                MidpointRounding.AwayFromZero);

            return resultRounded;
        }

        internal static RectDouble ConvertBetweenHwndCoordinateSpaces(
            nint hwnd,
            HwndCoordinateConversion conversion,
            RectDouble logicalRect)
        {
            // Only TopLeft and BottomRight are converted, so the result is the axis-aligned rect
            // spanning the two converted corners.
            Span<Point2Double> points =
            [
                logicalRect.TopLeft,
                logicalRect.BottomRight
            ];

            ConvertBetweenHwndCoordinateSpaces(hwnd, conversion, points);

            return RectDouble.FromCorners(points[0], points[1]);
        }

        /// <summary>
        /// True only when left Ctrl and right Alt both read as down, which is how the AltGr key
        /// shows up in key state; pressing those two physical keys together also reads as true.
        /// </summary>
        internal static bool IsAltGrKeyDown
        {
            get
            {
                bool leftReturn = IsVKeyDown(VK_LCONTROL);
                bool rightReturn = IsVKeyDown(VK_RMENU);

                return (leftReturn && rightReturn);
            }
        }

        /// <summary>
        /// GetKeyState reports the state as of the last message this thread retrieved, not the live
        /// hardware state, and IsVKeyStateDown keeps only the high bit.
        /// </summary>
        private static bool IsVKeyDown(int nVirtKey)
        {
            short keyState = GetKeyState(nVirtKey);
            return IsVKeyStateDown(keyState);
        }

        /// <summary>
        /// Enables or disables Mouse in Pointer functionality.
        /// </summary>
        /// <remarks>
        /// Normally, pointer events and mouse events are mutually exclusive. Calling <see
        /// cref="TryEnableMouseInPointer"/> allows you to generate both mouse and pointer events.
        /// </remarks>
        /// <param name="enable">If <see langword="true"/> Mouse in Pointer is enabled; otherwise, Mouse in Pointer is
        /// disabled.</param>
        /// <returns><see langword="true"/> if Mouse in Pointer was enabled or disabled successfully; <see
        /// langword="false"/> otherwise. The reason for failure can be retrieved with <see
        /// cref="Marshal.GetLastWin32Error()"/>.</returns>
        internal static bool TryEnableMouseInPointer(bool enable)
        {
            // Passes the flag straight to EnableMouseInPointer and converts its BOOL result to
            // bool.
            return EnableMouseInPointer(enable);
        }

        /// <summary>
        /// GetAsyncKeyState reads the live state of the physical buttons, so when the system has
        /// swapped the primary and secondary buttons the two readings are exchanged to give logical
        /// Left and Right.
        /// </summary>
        internal static MouseButtons AsyncMouseButtons
        {
            get
            {
                // Virtual key codes for the buttons, declared locally; the middle button is 4, not
                // 3.
                const int VK_LBUTTON = 1;
                const int VK_RBUTTON = 2;
                const int VK_MBUTTON = 4;

                // LBUTTON => left mouse button, RBUTTON => right mouse button
                // MBUTTON => middle mouse button, XBUTTON1 => first extra button
                // XBUTTON2 => second extra button.
                short lbutton = GetAsyncKeyState(VK_LBUTTON);
                short rbutton = GetAsyncKeyState(VK_RBUTTON);

                if (GetSystemMetrics(SM_SWAPBUTTON) != 0)
                {
                    ObjectUtil.Swap(ref lbutton, ref rbutton);
                }

                short mbutton = GetAsyncKeyState(VK_MBUTTON);
                short xbutton1 = GetAsyncKeyState(VK_XBUTTON1);
                short xbutton2 = GetAsyncKeyState(VK_XBUTTON2);

                // Each down button contributes its flag; with left and XButton1 held the result is
                // Left | XButton1, and with none held it is 0, the same as MouseButtons.None.
                MouseButtons mb =
                    (IsVKeyStateDown(lbutton) ? MouseButtons.Left : 0) |
                    (IsVKeyStateDown(rbutton) ? MouseButtons.Right : 0) |
                    (IsVKeyStateDown(mbutton) ? MouseButtons.Middle : 0) |
                    (IsVKeyStateDown(xbutton1) ? MouseButtons.XButton1 : 0) |
                    (IsVKeyStateDown(xbutton2) ? MouseButtons.XButton2 : 0);

                return mb;
            }
        }

        /// <summary>
        /// Only the top bit of the 16-bit state means "currently down"; the low bit is ignored.
        /// Example: 0x8001 (as a short, -32767) is down, while 0x0001 is up.
        /// </summary>
        private static bool IsVKeyStateDown(short asyncKeyState)
        {
            const short StateDownBit = unchecked((short)0x8000);

            bool isDown = (asyncKeyState & StateDownBit) != 0;

            return isDown;
        }

        /// <summary>
        /// The eleven pen, touch and gesture feedback kinds that DisableFlicksAndGestures switches
        /// off, one SetWindowFeedbackSetting call each.
        /// </summary>
        private static readonly FEEDBACK_TYPE[] feedbackTypesToDisable = new FEEDBACK_TYPE[]
        {
            FEEDBACK_TYPE.FEEDBACK_GESTURE_PRESSANDTAP,
            FEEDBACK_TYPE.FEEDBACK_PEN_BARRELVISUALIZATION,
            FEEDBACK_TYPE.FEEDBACK_PEN_DOUBLETAP,
            FEEDBACK_TYPE.FEEDBACK_PEN_PRESSANDHOLD,
            FEEDBACK_TYPE.FEEDBACK_PEN_RIGHTTAP,
            FEEDBACK_TYPE.FEEDBACK_PEN_TAP,
            FEEDBACK_TYPE.FEEDBACK_TOUCH_CONTACTVISUALIZATION,
            FEEDBACK_TYPE.FEEDBACK_TOUCH_DOUBLETAP,
            FEEDBACK_TYPE.FEEDBACK_TOUCH_PRESSANDHOLD,
            FEEDBACK_TYPE.FEEDBACK_TOUCH_RIGHTTAP,
            FEEDBACK_TYPE.FEEDBACK_TOUCH_TAP,
        };

        /// <summary>
        /// Configures the specified window so that single-finger panning, rotation and press-and-tap gestures
        /// are blocked, tablet pen service flicks are disabled, and visual feedback for pen and touch
        /// interactions is not rendered.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="window"/> is <c>null</c> or its handle is null</exception>
        internal static unsafe void DisableFlicksAndGestures(IWin32Window window)
        {
            // Both the window reference and its handle are checked before any native call, so a
            // null handle never reaches SetGestureConfig or SetPropW.
            if (window is null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            HWND hwnd = (HWND)window.Handle;

            if (hwnd == HWND.NULL)
            {
                throw new ArgumentNullException("window.Handle");
            }

            // Pan, rotate and press-and-tap are configured in three separate calls, each with zero
            // as the first flag argument and that gesture's own flags as the last.
            WindowsUtil.SetGestureConfig(hwnd, GID_PAN, 0, GC_PAN_WITH_SINGLE_FINGER_VERTICALLY | GC_PAN_WITH_SINGLE_FINGER_HORIZONTALLY);
            WindowsUtil.SetGestureConfig(hwnd, GID_ROTATE, 0, GC_ROTATE);
            WindowsUtil.SetGestureConfig(hwnd, GID_PRESSANDTAP, 0, GC_PRESSANDTAP);

            // The atom adds a reference in the global atom table for the property name only while
            // SetPropW runs; finally deletes it again whether or not SetPropW succeeded, while the
            // property stays on the window.
            ushort atom = 0;

            try
            {
                // Pinning the literal yields a char* that serves as both the atom name and the
                // property name.
                fixed (char* lpString = "MicrosoftTabletPenServiceProperty")
                {
                    atom = GlobalAddAtomW(lpString);

                    // If the atom cannot be added, SetPropW is skipped and nothing reports it; the
                    // feedback settings below are still applied.
                    if (atom != 0)
                    {
                        HANDLE byVal = (HANDLE)(nint)0x10019;

                        SetPropW(hwnd, lpString, byVal);
                    }
                }
            }
            finally
            {
                if (atom != 0)
                {
                    GlobalDeleteAtom(atom);
                }
            }

            // Every listed feedback kind is set to FALSE; individual failures are ignored and the
            // loop continues.
            foreach (FEEDBACK_TYPE ft in feedbackTypesToDisable)
            {
                BOOL val = false;
                // The setting is passed by address with its size, so val must stay in scope for
                // the call, which this stack local does.
                SetWindowFeedbackSetting(hwnd, ft, 0, (uint)sizeof(BOOL), &val);
            }

            // Keeps the window object reachable until all native calls on its raw handle have
            // returned.
            GC.KeepAlive(window);
        }

        internal static unsafe bool IsClientAreaAnimationEnabled
        {
            get
            {
                BOOL enabled = false;

                // enabled starts as FALSE; if the call fails, that value is not consulted and the
                // property reports true.
                var getWindowAnimationProc = SystemParametersInfoW(
                    SPI_GETCLIENTAREAANIMATION,
                    0,
                    &enabled,
                    0);

                // If the call fails, output is optimistically true.
                return !getWindowAnimationProc || (enabled != false);
            }
        }

        internal static unsafe bool IsDwmCompositionEnabled
        {
            get
            {
                try
                {
                    BOOL enabled = false;
                    // ThrowOnError turns a failing HRESULT into an exception, which the catch
                    // below maps to false.
                    DwmIsCompositionEnabled(&enabled).ThrowOnError("DwmIsCompositionEnabled");
                    return enabled;
                }
                catch (Exception ex)
                {
                    // Exceptions that IsCriticalException flags propagate; every other failure,
                    // including a failing HRESULT, reports composition as disabled.
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }

                    return false;
                }
            }
        }

        internal static void FlashForm(Form form)
        {
            // Reading form.Handle creates the window handle if it does not exist yet.
            HWND hwnd = (HWND)form.Handle;
            FlashWindow(hwnd, false);
            FlashWindow(hwnd, false);
            GC.KeepAlive(form);
        }

        /// <summary>
        /// Sends WM_SETREDRAW only when the control has a handle; otherwise the call does nothing,
        /// while the nesting count in controlRedrawStack still changes.
        /// </summary>
        private static void SetControlRedrawImpl(Control control, bool enabled)
        {
            if (control.IsHandleCreated)
            {
                SendMessageW((HWND)control.Handle, WM_SETREDRAW, (WPARAM)(enabled ? 1 : 0), (LPARAM)0);
                GC.KeepAlive(control);
            }
        }

        /// <summary>
        /// Nesting depth of suspended painting per control; a control has an entry only while its
        /// depth is above zero. Accesses lock on the dictionary itself, and the entry holds the
        /// control alive until painting is resumed.
        /// </summary>
        private static readonly Dictionary<Control, int> controlRedrawStack = [];

        /// <summary>
        /// Only the transition from 0 to 1 sends WM_SETREDRAW false; deeper calls just count.
        /// Example: suspend, suspend gives depth 2; resume drops to 1 with no message; a second
        /// resume reaches 0, turns redraw back on and removes the entry.
        /// </summary>
        internal static void SuspendControlPainting(Control control)
        {
            lock (controlRedrawStack)
            {
                if (controlRedrawStack.TryGetValue(control, out int count))
                {
                    ++count;
                }
                else
                {
                    count = 1;
                }

                if (count == 1)
                {
                    SetControlRedrawImpl(control, false);
                }

                controlRedrawStack[control] = count;
            }
        }

        /// <summary>
        /// A resume without a matching suspend throws, so calls must be paired per control.
        /// </summary>
        internal static void ResumeControlPainting(Control control)
        {
            lock (controlRedrawStack)
            {
                if (controlRedrawStack.TryGetValue(control, out int count))
                {
                    --count;
                }
                else
                {
                    throw new InvalidOperationException("There was no previous matching SuspendControlPainting() for this control");
                }

                // Redraw is re-enabled and the entry removed at depth 0, so a later suspend starts
                // again at 1.
                if (count == 0)
                {
                    SetControlRedrawImpl(control, true);
                    _ = controlRedrawStack.Remove(control);
                }
                else
                {
                    controlRedrawStack[control] = count;
                }
            }
        }

        /// <summary>
        /// A control with no entry has depth 0 and reports painting enabled.
        /// </summary>
        internal static bool IsControlPaintingEnabled(Control control)
        {
            lock (controlRedrawStack)
            {
                if (!controlRedrawStack.TryGetValue(control, out int count))
                {
                    count = 0;
                }

                return (count == 0);
            }
        }

        /// <summary>
        /// Returns false only when there is no handle; otherwise true, even if
        /// SetLayeredWindowAttributes fails. WS_EX_LAYERED is only ever added here: passing 255 to
        /// an already layered window keeps the style and sets alpha 255.
        /// </summary>
        internal static unsafe bool TrySetControlOpacity(Control control, byte newAlpha)
        {
            if (!control.IsHandleCreated)
            {
                return false;
            }

            HWND hwnd = (HWND)control.Handle;

            nint oldExStyle = GetWindowLongPtrW(hwnd, GWL_EXSTYLE);
            // Non-layered windows count as fully opaque.
            byte oldAlpha = 255;

            // The current alpha is read only from a layered window; the color key and mask outputs
            // are discarded.
            if ((oldExStyle & WS_EX_LAYERED) == WS_EX_LAYERED)
            {
                COLORREF refColorKey;
                uint lwaMasks;

                _ = GetLayeredWindowAttributes(
                    hwnd,
                    (uint*)&refColorKey,
                    &oldAlpha,
                    &lwaMasks);
            }

            nint newExStyle = oldExStyle;

            if (newAlpha != 255)
            {
                newExStyle |= WS_EX_LAYERED;
            }

            // Examples: a non-layered window asked for 128 gains the style and gets alpha 128; a
            // layered window at 128 asked for 128 changes nothing and makes no call; a non-layered
            // window asked for 255 also makes no call.
            bool updateLayeredAttributes = false;

            if (newExStyle != oldExStyle)
            {
                SetWindowLongPtrW(hwnd, GWL_EXSTYLE, newExStyle);
                updateLayeredAttributes = true;
            }
            else if (oldAlpha != newAlpha)
            {
                updateLayeredAttributes = true;
            }

            if (updateLayeredAttributes && ((newExStyle & WS_EX_LAYERED) == WS_EX_LAYERED))
            {
                // Only the alpha channel is applied, with LWA_ALPHA and a zero color key.
                bool success = SetLayeredWindowAttributes(
                    hwnd,
                    (COLORREF)0,
                    newAlpha,
                    LWA_ALPHA);

                if (!success)
                {
                    // The error code is read and discarded; the method still returns true.
                    _ = Marshal.GetLastSystemError();
                }
            }

            GC.KeepAlive(control);

            return true;
        }

        /// <summary>
        /// True when any form in Application.OpenForms is Form.ActiveForm; when no form of this
        /// application is active, ActiveForm is null, nothing matches and the result is false.
        /// </summary>
        internal static bool IsOurAppActive
        {
            get
            {
                foreach (object? o in Application.OpenForms)
                {
                    if ((Form)o! == Form.ActiveForm)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal static bool IsOurAppActiveNative
        {
            get
            {
                // Compares the foreground window's process with this process, so any window of
                // this process counts, including ones not in Application.OpenForms.
                HWND activeHwnd = GetForegroundWindow();
                uint activePid = WindowsUtil.GetWindowProcessId((nint)activeHwnd);
                uint myPid = GetCurrentProcessId();
                return myPid == activePid;
            }
        }

        /// <summary>
        /// Wraps detection so that any exception not flagged by IsCriticalException, such as a
        /// failing GetCurrentThemeName, yields Other instead of propagating.
        /// </summary>
        private static VisualStyleCategory DetermineVisualStyleCategory()
        {
            try
            {
                return DetermineVisualStyleCategoryImpl();
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                return VisualStyleCategory.Other;
            }
        }

        /// <summary>
        /// GetCurrentThemeName fills a 512-char stack buffer with the theme file path; the color
        /// and size outputs are passed as null with zero length. The HRESULT is thrown on failure,
        /// the length is measured up to the terminator within the buffer, and only the file name
        /// part is kept.
        /// </summary>
        internal static unsafe string ThemeFileName
        {
            get
            {
                int currentThemeMaxChars = 512;
                char* currentTheme = stackalloc char[currentThemeMaxChars];

                GetCurrentThemeName(
                    currentTheme,
                    currentThemeMaxChars,
                    null,
                    0,
                    null,
                    0).ThrowOnError("GetCurrentThemeName");

                int currentThemeChars = WindowsUtil.GetStringLength(currentTheme, currentThemeMaxChars);
                // A path like X:\dir\name.msstyles yields name.msstyles; the new string copies the
                // chars out before the stack buffer goes away.
                return new(Path.GetFileName(new ReadOnlySpan<char>(currentTheme, currentThemeChars)));
            }
        }

        /// <summary>
        /// Classic when visual styles are unsupported or switched off, Aero only when the theme
        /// file name equals aero.msstyles ignoring case, and Other for every other theme.
        /// </summary>
        private static VisualStyleCategory DetermineVisualStyleCategoryImpl()
        {
            if (!VisualStyleInformation.IsSupportedByOS)
            {
                return VisualStyleCategory.Classic;
            }

            if (!VisualStyleInformation.IsEnabledByUser)
            {
                return VisualStyleCategory.Classic;
            }

            string themeFileName = ThemeFileName;

            if (string.Equals("aero.msstyles", themeFileName, StringComparison.OrdinalIgnoreCase))
            {
                return VisualStyleCategory.Aero;
            }

            return VisualStyleCategory.Other;
        }

        /// <summary>
        /// Clearing under the lock means the next read of VisualStyleCategory recomputes instead of
        /// returning a stale value.
        /// </summary>
        private static void InvalidateCachedVisualStyleCategory()
        {
            using (sync.EnterScope())
            {
                cachedVisualStyleCategory = null;
            }
        }

        /// <summary>
        /// null means not yet computed, or invalidated since the last computation.
        /// </summary>
        private static VisualStyleCategory? cachedVisualStyleCategory;

        /// <summary>
        /// Detection runs while the lock is held, so concurrent first readers compute it only once
        /// and all see the same value.
        /// </summary>
        internal static VisualStyleCategory VisualStyleCategory
        {
            get
            {
                using (sync.EnterScope())
                {
                    if (cachedVisualStyleCategory is null)
                    {
                        cachedVisualStyleCategory = DetermineVisualStyleCategory();
                    }

                    return cachedVisualStyleCategory.Value;
                }
            }
        }

        /// <summary>
        /// Reads the registry on every access; nothing is cached.
        /// </summary>
        internal static bool AppsUseLightTheme => GetAppsUseLightTheme();

        /// <summary>
        /// Only an integer value of 0 reports a dark app theme. A missing key, a missing or
        /// non-integer value, any other integer, or a SecurityException all give true; other
        /// exceptions propagate.
        /// </summary>
        private static bool GetAppsUseLightTheme()
        {
            try
            {
                // If there is no "AppsUseLightTheme" value, default to "light theme".
                using (RegistryKey? key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\Personalize"))
                {
                    if (key is null)
                    {
                        return true;
                    }

                    object? value;

                    value = key.GetValue("AppsUseLightTheme", null);
                    if (value is int intVal)
                    {
                        if (intVal == 0)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (SecurityException)
            {
                return true;
            }

            return true;
        }

        internal static void EnableShield(Button button, bool enableShield)
        {
            // Disposed buttons are skipped; otherwise reading Handle may create it before
            // BCM_SETSHIELD is sent with lParam 1 to show the shield or 0 to hide it.
            if (!button.IsDisposed)
            {
                SendMessageW(
                    (HWND)button.Handle,
                    BCM_SETSHIELD,
                    (WPARAM)0,
                    (LPARAM)(enableShield ? 1 : 0));

                GC.KeepAlive(button);
            }
        }

        internal static bool HideHorizontalScrollBar(Control c)
        {
            // Only the horizontal bar is hidden, and ShowScrollBar's result is returned unchanged.
            bool retVal = ShowScrollBar(
                (HWND)c.Handle, 
                SB_HORZ,
                false);

            return retVal;
        }

        internal static void ShowComboBox(ComboBox comboBox, bool show)
        {
            // CB_SHOWDROPDOWN opens the drop-down list for 1 and closes it for 0.
            SendMessageW(
                (HWND)comboBox.Handle,
                CB_SHOWDROPDOWN,
                (WPARAM)(nuint)(show ? 1 : 0),
                (LPARAM)0);

            GC.KeepAlive(comboBox);
        }

        internal static void EnableCloseBox(IWin32Window window, bool enabled)
        {
            HWND hwnd = (HWND)window.Handle;
            // Passing false returns the window's current system menu rather than resetting it to
            // the default, so the change applies to that menu.
            HMENU hmenu = GetSystemMenu(hwnd, false);

            if (hmenu == HMENU.NULL)
            {
                // A window without a system menu cannot have its close box changed, so this
                // throws.
                throw new Win32Exception("GetSystemMenu returned NULL");
            }

            // EnableMenuItem returns the previous state of the menu item
            int ignored = (int)EnableMenuItem(hmenu, SC_CLOSE, MF_BYCOMMAND | (uint)(enabled ? 0 : MF_GRAYED));

            // The menu bar is redrawn so the enabled or grayed close box shows at once; a failure
            // throws with the last error code.
            BOOL success = DrawMenuBar(hwnd);

            if (!success)
            {
                int hr = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("DrawMenuBar returned FALSE", hr);
            }

            GC.KeepAlive(window);
        }

        /// <summary>
        /// MethodInfo for the non-public static Application.BeginModalMessageLoop, looked up by
        /// reflection on first use and then reused; there is no lock around the lookup.
        /// </summary>
        private static MethodInfo? methodApplicationBeginModalMessageLoop = null;

        /// <summary>
        /// If the method cannot be found, the call is silently skipped; otherwise it is invoked
        /// with no target and no arguments because it is static and parameterless.
        /// </summary>
        private static void Application_BeginModalMessageLoop()
        {
            if (methodApplicationBeginModalMessageLoop == null)
            {
                methodApplicationBeginModalMessageLoop = typeof(Application).GetMethod("BeginModalMessageLoop", BindingFlags.NonPublic | BindingFlags.Static);
            }

            if (methodApplicationBeginModalMessageLoop != null)
            {
                methodApplicationBeginModalMessageLoop.Invoke(null, null);
            }
        }

        /// <summary>
        /// Cached MethodInfo for Application.EndModalMessageLoop, filled on first use in the same
        /// way as the begin counterpart.
        /// </summary>
        private static MethodInfo? methodApplicationEndModalMessageLoop = null;

        /// <summary>
        /// Mirrors Application_BeginModalMessageLoop; BeginModalUIFrameCore calls the two in pairs,
        /// the end call sitting in a finally block.
        /// </summary>
        private static void Application_EndModalMessageLoop()
        {
            if (methodApplicationEndModalMessageLoop == null)
            {
                methodApplicationEndModalMessageLoop = typeof(Application).GetMethod("EndModalMessageLoop", BindingFlags.NonPublic | BindingFlags.Static);
            }

            if (methodApplicationEndModalMessageLoop != null)
            {
                methodApplicationEndModalMessageLoop.Invoke(null, null);
            }
        }

        /// <summary>
        /// Holds a stack of cursor overrides on top of a default cursor and posts Closed and
        /// CursorChanged to the SynchronizationContext captured at construction, so handlers run
        /// later, when that context's queue is processed, not inside the caller. After Dispose the
        /// stack and handlers are gone and Cursor falls back to the default.
        /// </summary>
        private sealed class ModalUIFrame : IModalUIFrame, IDisposable
        {
            private IWin32Window? owner;
            private Stack<FrameCursorType>? cursorStack = new();
            private readonly FrameCursorType defaultCursor;

            private readonly System.Threading.Lock sync = new();

            private readonly SynchronizationContext syncContext;

            /// <summary>
            /// Must be created on a thread that has a current SynchronizationContext; only Normal
            /// and Wait are accepted as the default, so values cast from other numbers are
            /// rejected.
            /// </summary>
            public ModalUIFrame(IWin32Window owner, FrameCursorType defaultCursor)
            {
                Validate.IsNotNull(owner);

                if (defaultCursor != FrameCursorType.Normal && defaultCursor != FrameCursorType.Wait)
                {
                    throw ExceptionUtil.InvalidEnumArgumentException(defaultCursor, nameof(defaultCursor));
                }

                this.owner = owner;

                this.syncContext = SynchronizationContext.Current.NotNull();
                this.defaultCursor = defaultCursor;
            }

            /// <summary>
            /// Becomes null after Dispose.
            /// </summary>
            public IWin32Window? Owner
            {
                get
                {
                    return this.owner;
                }
            }

            /// <summary>
            /// Top of the stack when it has entries, otherwise the default; after Dispose the stack
            /// is null and the default is returned.
            /// </summary>
            public FrameCursorType Cursor
            {
                get
                {
                    using (sync.EnterScope())
                    {
                        if (this.cursorStack is null || !this.cursorStack.Any())
                        {
                            return this.defaultCursor;
                        }
                        else
                        {
                            return this.cursorStack.Peek();
                        }
                    }
                }
            }

            /// <summary>
            /// Posts CursorChanged even when nothing changed, so the current cursor gets applied
            /// once up front.
            /// </summary>
            public void SyncCursor()
            {
                RaiseEvent(this.CursorChanged);
            }

            /// <summary>
            /// The delegate is captured at call time, so handlers removed afterwards, including by
            /// Dispose, still run when the posted callback executes. This frame is passed to Raise
            /// as the sender.
            /// </summary>
            private void RaiseEvent(EventHandler? theEvent)
            {
                using (sync.EnterScope())
                {
                    if (theEvent is not null)
                    {
                        this.syncContext.Post(
                            () => theEvent.Raise(this));
                    }
                }
            }

            public event EventHandler? Closed;

            /// <summary>
            /// Closed is posted before Dispose clears the handlers; the posted snapshot still
            /// reaches them, but only when the captured context runs the callback. Calling Close
            /// after Dispose raises nothing.
            /// </summary>
            public void Close()
            {
                using (sync.EnterScope())
                {
                    RaiseEvent(this.Closed);
                    Dispose();
                }
            }

            public event EventHandler? CursorChanged;

            /// <summary>
            /// An event is posted only when the effective cursor changes. Example: with default
            /// Wait, pushing Wait posts nothing; pushing Normal then posts CursorChanged.
            /// </summary>
            private void PushCursor(FrameCursorType newCursor)
            {
                using (sync.EnterScope())
                {
                    FrameCursorType oldCursor = this.Cursor;

                    if (this.cursorStack is not null)
                    {
                        this.cursorStack.Push(newCursor);
                    }

                    if (oldCursor != newCursor)
                    {
                        // Add it to the work queue so that it executes when
                        // the app is done with its modal operation.
                        RaiseEvent(this.CursorChanged);
                    }
                }
            }

            public void PushWaitCursor()
            {
                PushCursor(FrameCursorType.Wait);
            }

            public void PushNormalCursor()
            {
                PushCursor(FrameCursorType.Normal);
            }

            /// <summary>
            /// Popping an empty stack does nothing. Example: default Normal with stack [Wait];
            /// popping makes the cursor Normal again and posts CursorChanged.
            /// </summary>
            public void PopCursor()
            {
                using (sync.EnterScope())
                {
                    FrameCursorType oldCursor = this.Cursor;

                    if (this.cursorStack is not null && this.cursorStack.Any())
                    {
                        this.cursorStack.Pop();
                    }

                    FrameCursorType newCursor = this.Cursor;

                    if (oldCursor != newCursor)
                    {
                        // Add it to the work queue so that it executes when
                        // the app is done with its modal operation.
                        RaiseEvent(this.CursorChanged);
                    }
                }
            }

            /// <summary>
            /// Detaches owner, stack and both events under the lock, so later pushes and pops are
            /// ignored and later raises find no handlers.
            /// </summary>
            public void Dispose()
            {
                using (sync.EnterScope())
                {
                    this.owner = null;
                    this.cursorStack = null;
                    this.Closed = null;
                    this.CursorChanged = null;
                }
            }
        }

        private enum FrameCursorType : byte
        {
            Normal,
            Wait
        }

        /// <summary>
        /// Subclass for windows taking part in a modal frame: while both flags are set it answers
        /// WM_SETCURSOR with 1, so the window does not reset the cursor chosen with SetCursor;
        /// every other message passes through.
        /// </summary>
        private sealed class FrameNativeWindow
            : NativeWindow
        {
            /// <summary>
            /// Cleared when the frame ends, so a subclass left behind stops consuming WM_SETCURSOR.
            /// </summary>
            public bool IsFrameActive 
            {
                get; 
                set;
            }

            /// <summary>
            /// Set by the frame's CursorChanged handler once a cursor has been chosen.
            /// </summary>
            public bool EatWmSetCursor
            {
                get;
                set;
            }

            protected override void WndProc(ref Message m)
            {
                if (IsFrameActive && EatWmSetCursor && m.Msg == WM_SETCURSOR)
                {
                    m.Result = 1;
                }
                else
                {
                    base.WndProc(ref m);
                }
            }

            /// <summary>
            /// Both flags start false, so a newly attached window handles every message normally.
            /// </summary>
            public FrameNativeWindow()
            {
                IsFrameActive = false;
                EatWmSetCursor = false;
            }
        }

        /// <summary>
        /// Subclass per window handle, shared by nested frames so a window already subclassed by an
        /// outer frame is reused rather than subclassed twice; access locks on the dictionary.
        /// </summary>
        private static readonly Dictionary<HWND, FrameNativeWindow> hwndToFrameMap = [];

        /// <summary>
        /// The handle from GetAncestor is disabled instead of the owner whenever it is not NULL, so
        /// the frame blocks input to that window. It is re-enabled in finally even if the core
        /// throws.
        /// </summary>
        internal static void BeginModalUIFrame(IWin32Window owner, bool useWaitCursor, Action<IModalUIFrame> continuationFn)
        {
            Validate.Begin()
                    .IsNotNull(owner)
                    .IsNotNull(continuationFn)
                    .Check();

            HWND ownerHwnd = (HWND)owner.Handle;
            HWND ownerAncestor = GetAncestor(ownerHwnd, 2);

            HWND hwndToDisable = (ownerAncestor == HWND.NULL)
                ? ownerHwnd
                : ownerAncestor;

            if (hwndToDisable != HWND.NULL)
            {
                EnableWindow(hwndToDisable, false);
            }

            try
            {
                BeginModalUIFrameCore(owner, useWaitCursor, continuationFn);
            }
            finally
            {
                if (hwndToDisable != HWND.NULL)
                {
                    EnableWindow(hwndToDisable, true);
                }
            }

            GC.KeepAlive(owner);
        }

        /// <summary>
        /// Native callback for window enumeration. lParam carries a GCHandle to a List&lt;HWND&gt;;
        /// each window is appended and enumeration continues, while a freed target returns FALSE
        /// and stops it.
        /// </summary>
        [UnmanagedCallersOnly]
        internal static BOOL EnumThreadWindowsCallback(HWND hwnd, LPARAM lParam)
        {
            List<HWND>? list = (List<HWND>?)GCHandle.FromIntPtr(lParam).Target;

            if (list is null)
            {
                return false;
            }

            list.Add(hwnd);
            return true;
        }

        /// <summary>
        /// Subclasses the collected windows, builds the frame, runs the continuation and pumps
        /// messages until the frame closes or WM_QUIT arrives. Finally ends the modal loop,
        /// detaches the subclasses this frame holds and restores the arrow cursor.
        /// </summary>
        private static unsafe void BeginModalUIFrameCore(IWin32Window owner, bool useWaitCursor, Action<IModalUIFrame> continuationFn)
        {
            // Duplicates are removed so each handle gets exactly one slot in the parallel subClass
            // array.
            HWND[] allWindows = GetThreadWindows()
                .Select(hwnd => hwnd)
                .Distinct()
                .ToArray();

            // Parallel to allWindows; a null slot means that window could not be subclassed and is
            // left alone.
            FrameNativeWindow?[] subClass = new FrameNativeWindow[allWindows.Length];

            for (int i = 0; i < allWindows.Length; ++i)
            {
                lock (hwndToFrameMap)
                {
                    // An existing subclass from the map is reused; a new one is added to the map
                    // only when AssignHandle succeeds. A non-critical failure leaves the slot
                    // null.
                    if (!hwndToFrameMap.TryGetValue(allWindows[i], out FrameNativeWindow? newNativeWindow))
                    {
                        newNativeWindow = new FrameNativeWindow();

                        try
                        {
                            newNativeWindow.AssignHandle((nint)allWindows[i]);
                        }
                        catch (Exception ex)
                        {
                            if (ex.IsCriticalException())
                            {
                                throw;
                            }

                            newNativeWindow.IsFrameActive = false;
                            newNativeWindow = null;
                        }

                        if (newNativeWindow is not null)
                        {
                            hwndToFrameMap.Add(allWindows[i], newNativeWindow);
                        }
                    }

                    subClass[i] = newNativeWindow;
                }

                // Set outside the lock, after the slot is filled, so only successfully attached
                // windows start consuming WM_SETCURSOR once a cursor is chosen.
                if (subClass[i] is not null)
                {
                    subClass[i]!.IsFrameActive = true;
                }
            }

            // System cursors loaded with a null instance are shared, so the handles are used
            // without being destroyed.
            HCURSOR hNormalCursor = LoadCursorW(HINSTANCE.NULL, IDC.IDC_ARROW);
            HCURSOR hWaitCursor = LoadCursorW(HINSTANCE.NULL, IDC.IDC_WAIT);

            FrameCursorType defaultCursor = useWaitCursor
                ? FrameCursorType.Wait
                : FrameCursorType.Normal;

            ModalUIFrame frame = new(owner, defaultCursor);
            // The flag is what the pump tests; the event exists to wake
            // MsgWaitForMultipleObjectsEx when Closed runs while no input is pending.
            ManualResetEvent keepFrameOpenEvent = new(false);

            bool keepFrameOpen = true;

            frame.Closed += (sender, e) =>
            {
                // The flag is written before the event is set, so when the wait wakes on the event
                // the loop condition already reads false.
                Volatile.Write(ref keepFrameOpen, false);
                keepFrameOpenEvent.Set();
            };

            // Runs on the captured context. Both branches make every subclass consume WM_SETCURSOR
            // and then set the chosen cursor, so once any cursor change has been handled, windows
            // stop setting their own cursor until the frame ends.
            frame.CursorChanged += (sender, e) =>
            {
                switch (frame.Cursor)
                {
                    case FrameCursorType.Normal:
                        subClass.ForEach(sc =>
                        {
                            if (sc is not null)
                            {
                                sc.EatWmSetCursor = true;
                            }
                        });

                        SetCursor(hNormalCursor);
                        break;

                    case FrameCursorType.Wait:
                        subClass.ForEach(sc =>
                        {
                            if (sc is not null)
                            {
                                sc.EatWmSetCursor = true;
                            }
                        });

                        SetCursor(hWaitCursor);
                        break;

                    default:
                        break;
                }
            };

            // Posts the first CursorChanged so the default cursor is applied once the callback
            // runs.
            frame.SyncCursor();

            // Paired with Application_EndModalMessageLoop in the finally below, so WinForms treats
            // this pump as a modal loop.
            Application_BeginModalMessageLoop();

            try
            {
                try
                {
                    // The continuation runs synchronously and may close the frame right away or
                    // keep it and call Close later; if it throws, the frame is closed and the
                    // exception rethrown, and finally still restores every window.
                    continuationFn(frame);
                }
                catch (Exception)
                {
                    frame.Close();
                    throw;
                }

                // Obtains the raw event handle for the wait and keeps it valid for the whole loop.
                using (SafeHandleValue handleValue = keepFrameOpenEvent.SafeWaitHandle.UseHandle())
                {
                    while (Volatile.Read(ref keepFrameOpen))
                    {
                        HANDLE handles = (HANDLE)handleValue.Value;
                        uint handleCount = 1;
                        // uint.MaxValue means no timeout: the wait ends only on the event, on
                        // input or on an APC.
                        uint waitMs = uint.MaxValue;
                        uint wakeMask = QS_ALLINPUT;

                        // A signaled event returns WAIT_OBJECT_0 and has no case, so the loop
                        // re-tests the flag and exits. Pending input returns WAIT_OBJECT_0 + 1.
                        // MWMO_INPUTAVAILABLE also wakes for input already in the queue, and
                        // MWMO_ALERTABLE lets APCs run, after which the loop simply waits again.
                        uint waitResult = MsgWaitForMultipleObjectsEx(
                            handleCount,
                            &handles,
                            waitMs,
                            wakeMask,
                            MWMO_INPUTAVAILABLE | MWMO_ALERTABLE);

                        switch (waitResult)
                        {
                            case WAIT_FAILED:
                                int hr = Marshal.GetLastSystemError();
                                WindowsUtil.ThrowWin32Error("MsgWaitForMultipleObjectsEx() returned WAIT_FAILED", hr);
                                break;

                            case WAIT_OBJECT_0 + 1: // new input in the message queue
                            {
                                MSG msg;
                                BOOL peekAgainResult = true;

                                // Drains the queue one message at a time until it is empty or the
                                // frame has closed, then returns to waiting.
                                while (Volatile.Read(ref keepFrameOpen) && peekAgainResult)
                                {
                                    peekAgainResult = PeekMessageW(
                                        &msg,
                                        HWND.NULL,
                                        0,
                                        0,
                                        PM_REMOVE);

                                    if (peekAgainResult)
                                    {
                                        // WM_QUIT is posted again so the outer message loop still
                                        // receives it, and this frame ends without Close being
                                        // called.
                                        if (msg.message == WM_QUIT)
                                        {
                                            PostQuitMessage((int)msg.wParam);
                                            Volatile.Write(ref keepFrameOpen, false);
                                        }
                                        else
                                        {
                                            _ = TranslateMessage(&msg);
                                            _ = DispatchMessageW(&msg);
                                        }
                                    }
                                }

                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // The WinForms modal loop ends before any window is detached.
                Application_EndModalMessageLoop();

                for (int i = 0; i < allWindows.Length; ++i)
                {
                    FrameNativeWindow? nw = subClass[i];

                    if (nw is not null)
                    {
                        // The flag is cleared first, so even if ReleaseHandle fails the window
                        // handles WM_SETCURSOR itself again.
                        nw.IsFrameActive = false;

                        bool releaseDidSucceed = false;

                        try
                        {
                            nw.ReleaseHandle();
                            releaseDidSucceed = true;
                        }
                        catch (Exception ex)
                        {
                            if (ex.IsCriticalException())
                            {
                                throw;
                            }
                            else
                            {
                                releaseDidSucceed = false;
                            }
                        }

                        // Only a released window leaves the map; one whose release failed stays
                        // there, flagged inactive, and a later frame reuses it.
                        if (releaseDidSucceed)
                        {
                            lock (hwndToFrameMap)
                            {
                                _ = hwndToFrameMap.Remove(allWindows[i]);
                            }
                        }

                        subClass[i] = null;
                    }
                }

                // Restores the arrow cursor whether the frame ended by Close, by WM_QUIT or by an
                // exception.
                _ = SetCursor(hNormalCursor);
            }

            GC.KeepAlive(keepFrameOpenEvent);
        }

        internal static DialogResult MessageBox(
            IWin32Window? parent,
            string text,
            string? caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            // AbortRetryIgnore is rejected up front; MessageBoxButtonsToTaskDialogButtons has no
            // case for it.
            if (buttons == MessageBoxButtons.AbortRetryIgnore)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(buttons, nameof(buttons));
            }

            var result = MessageBoxViaTaskDialog(parent, text, caption, buttons, icon);
            GC.KeepAlive(parent);
            return result;
        }

        /// <summary>
        /// Shows a WinForms MessageBox and drops the owner when it has been disposed; null text and
        /// caption are replaced by a visible «null» marker.
        /// </summary>
        private static DialogResult MessageBoxClassic(
            IWin32Window? parent,
            string text,
            string? caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            IWin32Window? owner;

            try
            {
                if (parent is null)
                {
                    owner = null;
                }
                else
                {
                    // Reading Handle on a disposed control throws ObjectDisposedException, which
                    // is how a dead parent is detected.
                    _ = (HWND)parent.Handle;
                    owner = parent;
                }
            }
            catch (ObjectDisposedException)
            {
                owner = null;
            }

            string nonNullText = text ?? "«null»";
            string nonNullCaption = caption ?? "«null»";

            var retVal = System.Windows.Forms.MessageBox.Show(
                owner,
                nonNullText,
                nonNullCaption,
                buttons,
                icon);
            return retVal;
        }

        /// <summary>
        /// Maps each supported button set to task dialog common button flags, e.g. YesNoCancel to
        /// Yes | No | Cancel; any other value throws.
        /// </summary>
        private static TASKDIALOG_COMMON_BUTTON_FLAGS MessageBoxButtonsToTaskDialogButtons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    return TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_OK_BUTTON;

                case MessageBoxButtons.OKCancel:
                    return TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_OK_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_CANCEL_BUTTON;

                case MessageBoxButtons.RetryCancel:
                    return TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_RETRY_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_CANCEL_BUTTON;

                case MessageBoxButtons.YesNo:
                    return TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_YES_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_NO_BUTTON;

                case MessageBoxButtons.YesNoCancel:
                    return TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_YES_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_NO_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_CANCEL_BUTTON;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(buttons, nameof(buttons));
            }
        }

        /// <summary>
        /// Question maps to no icon, like None. The TD_*_ICON values are resource identifiers
        /// carried in the HICON slot rather than real icon handles.
        /// </summary>
        private static unsafe HICON MessageBoxIconToTaskDialogIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.None:
                case MessageBoxIcon.Question:
                    return HICON.NULL;

                case MessageBoxIcon.Information: // same value as MessageBoxIcon.Asterisk
                    return (HICON)(void*)TD.TD_INFORMATION_ICON;

                case MessageBoxIcon.Error: // same value as MessageBoxIcon.Hand and MessageBoxIcon.Stop
                    return (HICON)(void*)TD.TD_ERROR_ICON;

                case MessageBoxIcon.Warning: // same value as MessageBoxIcon.Exclamation
                    return (HICON)(void*)TD.TD_WARNING_ICON;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(icon, nameof(icon));
            }
        }

        /// <summary>
        /// Maps the clicked button id to a DialogResult, e.g. 6 to Yes and 2 to Cancel; any other
        /// id throws.
        /// </summary>
        private static DialogResult TaskDialogButtonToDialogResult(int nButton)
        {
            const int kOKButton = 1;
            const int kYesButton = 6;
            const int kNoButton = 7;
            const int kCancelButton = 2;
            const int kRetryButton = 4;

            switch (nButton)
            {
                case kCancelButton:
                    return DialogResult.Cancel;

                case kNoButton:
                    return DialogResult.No;

                case kOKButton:
                    return DialogResult.OK;

                case kRetryButton:
                    return DialogResult.Retry;

                case kYesButton:
                    return DialogResult.Yes;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(nButton, nameof(nButton));
            }
        }

        /// <summary>
        /// The point is in screen coordinates; when no window is found there the result is 0.
        /// </summary>
        internal static nint WindowFromScreenPoint(int x, int y)
        {
            POINT pt = new POINT(x, y);
            HWND hwnd = TerraFX.Interop.Windows.Windows.WindowFromPoint(pt);
            return (nint)hwnd;
        }

        internal static nint GetParentWindow(nint hwnd)
        {
            // GA_PARENT follows the parent chain, not the owner, so an owned top-level window
            // reports the desktop rather than its owner.
            return (nint)TerraFX.Interop.Windows.Windows.GetAncestor((HWND)hwnd, GA_PARENT);
        }

        internal static unsafe void InvalidateHwnd(nint hwnd)
        {
            // A null rect invalidates the whole client area, and false leaves the background
            // unerased.
            _ = TerraFX.Interop.Windows.Windows.InvalidateRect(
                (HWND)hwnd, 
                null, 
                false);
        }

        /// <summary>
        /// Returns zero when the combo box has no handle or GetComboBoxInfo fails; otherwise the
        /// handle of its list window.
        /// </summary>
        internal static unsafe nint GetListBoxHwnd(ComboBox comboBox)
        {
            if (!comboBox.IsHandleCreated)
            {
                return IntPtr.Zero;
            }

            COMBOBOXINFO cbi = default;
            // GetComboBoxInfo requires cbSize to be set before the call.
            cbi.cbSize = (uint)Unsafe.SizeOf<COMBOBOXINFO>();

            bool success = GetComboBoxInfo(
                (HWND)comboBox.Handle,
                &cbi);

            if (!success)
            {
                return nint.Zero;
            }

            return (nint)cbi.hwndList;
        }

        /// <summary>
        /// Adds WS_EX_COMPOSITED to the control's CreateParams class.
        /// </summary>
        internal static void AddCompositedExStyleToCreateParams(CreateParams cp)
        {
            // OR keeps every other extended style already in CreateParams.
            cp.ExStyle |= WS_EX_COMPOSITED;
        }

        /// <summary>
        /// Rejects a zero handle, then tests the style bit; exceptions not flagged by
        /// IsCriticalException count as "not set".
        /// </summary>
        private static bool IsCompositedExStyleActive(HWND hwnd)
        {
            Validate.IsNotZero((nint)hwnd);

            try
            {
                long exStyle = GetWindowLongPtrW(hwnd, GWL_EXSTYLE);

                bool isCompositedSet = (exStyle & WS_EX_COMPOSITED) == WS_EX_COMPOSITED;

                return isCompositedSet;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                // return false on error
                return false;
            }
        }

        /// <summary>
        /// The numeric values are passed straight through as DWMWA_SYSTEMBACKDROP_TYPE, and the
        /// uint backing gives the attribute its four-byte size.
        /// </summary>
        internal enum SystemBackdropType : uint
        {
            Auto        = 0,
            None        = 1,
            Mica        = 2,
            Acrylic     = 3,
            MicaAlt     = 4
        }

        /// <summary>
        /// Returns false with enabled false when the form has no handle or the OS is older than
        /// Windows 10 20H1; otherwise it returns whether DwmGetWindowAttribute succeeded, and
        /// enabled holds the value it wrote.
        /// </summary>
        internal static unsafe bool TryGetUseImmersiveDarkMode(Form form, out bool enabled)
        {
            Validate.IsNotNull(form);

            if (!form.IsHandleCreated)
            {
                enabled = false;
                return false;
            }

            if (!WindowsUtil.IsWin10v20H1OrLater)
            {
                enabled = false;
                return false;
            }

            BOOL enabledVal;
            HRESULT hr = DwmGetWindowAttribute((HWND)form.Handle, (uint)DWMWINDOWATTRIBUTE.DWMWA_USE_IMMERSIVE_DARK_MODE, &enabledVal, (uint)sizeof(BOOL));
            enabled = enabledVal;
            GC.KeepAlive(form);
            return hr.SUCCEEDED;
        }

        /// <summary>
        /// Returns false when the form has no handle or the OS is older than Windows 11 22H2;
        /// otherwise the enum's address and size go straight to DwmSetWindowAttribute.
        /// </summary>
        internal static unsafe bool TrySetSystemBackdropType(Form form, SystemBackdropType type)
        {
            Validate.IsNotNull(form);

            if (!form.IsHandleCreated)
            {
                return false;
            }

            if (!WindowsUtil.IsWin11v22H2OrLater)
            {
                return false;
            }

            HRESULT hr = DwmSetWindowAttribute(
                (HWND)form.Handle,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_SYSTEMBACKDROP_TYPE,
                &type,
                sizeof(SystemBackdropType));

            GC.KeepAlive(form);
            return hr.SUCCEEDED;
        }

        internal static unsafe bool TrySetUseImmersiveDarkMode(Form form, bool enable)
        {
            Validate.IsNotNull(form);

            if (!form.IsHandleCreated)
            {
                return false;
            }

            if (!WindowsUtil.IsWin10v20H1OrLater)
            {
                return false;
            }

            // bool becomes BOOL and then a 32-bit 0 or 1, the size the attribute expects.
            uint useDarkModeU32 = (uint)(BOOL)enable;

            HRESULT hr = DwmSetWindowAttribute(
                (HWND)form.Handle,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_USE_IMMERSIVE_DARK_MODE,
                &useDarkModeU32,
                (uint)sizeof(BOOL));

            GC.KeepAlive(form);
            return hr.SUCCEEDED;
        }

        /// <summary>
        /// Determines if the specified control has the WS_EX_COMPOSITED
        /// extended window style. If the control does not have the style,
        /// and it is not a Form, then its parent is checked (if it has
        /// a created handle).
        /// </summary>
        /// <param name="control"></param>
        /// <returns>True if the control is using WS_EX_COMPOSITED, and
        /// false otherwise.</returns>
        internal static bool IsCompositedExStyleActive(Control control)
        {
            // Thread and handle are checked before the handle is read; the recursion below repeats
            // these checks for each parent it visits.
            Validate.Begin()
                    .IsNotNull(control)
                    .Check()
                    .IsFalse(control.InvokeRequired, "This method must be called on the same thread that the control was created on")
                    .IsTrue(control.IsHandleCreated, "The control's handle hasn't been created yet")
                    .Check();

            bool wsExCompositedSet = IsCompositedExStyleActive((HWND)control.Handle);

            // We only consider the control's parent if the control is not a Form.
            if (!wsExCompositedSet && control is not Form)
            {
                Control? parent = control.Parent;

                if (parent is not null && parent.IsHandleCreated)
                {
                    wsExCompositedSet = IsCompositedExStyleActive(parent);
                }
            }

            return wsExCompositedSet;
        }

        /// <summary>
        /// Handlers are attached for the control's whole life. Each handle creation calls
        /// BufferedPaintInit and subclasses the new handle; each destruction calls
        /// BufferedPaintUnInit and releases it, so init and uninit stay paired per handle. If the
        /// handle already exists, the creation path runs at once.
        /// </summary>
        internal static void FixControlRenderingOnGlass<TControl>(TControl control)
            where TControl : Control
        {
            GlassSubclass<TControl>? subclass = null;

            EventHandler handleCreatedHandler = (sender, e) =>
            {
                BufferedPaintInit().ThrowOnError("BufferedPaintInit");
                // The same subclass object is reused if the handle is created again.
                subclass ??= new(control);
                subclass.AssignHandle(control.Handle);
            };
            EventHandler handleDestroyedHandler = (sender, e) =>
            {
                BufferedPaintUnInit().ThrowOnError("BufferedPaintUnInit");
                subclass!.ReleaseHandle();
                subclass = null;
            };
            // Runs the destruction path only while a subclass is still attached, so init and
            // uninit stay paired if HandleDestroyed already ran.
            EventHandler disposedHandler = (sender, e) =>
            {
                if (subclass is not null)
                {
                    handleDestroyedHandler(control, EventArgs.Empty);
                }
            };

            control.HandleCreated += handleCreatedHandler;
            control.HandleDestroyed += handleDestroyedHandler;
            control.Disposed += disposedHandler;

            if (control.IsHandleCreated)
            {
                handleCreatedHandler(control, EventArgs.Empty);
            }
        }

        private sealed partial class GlassSubclass<TControl>
            : NativeWindow
            where TControl : Control
        {
            /// <summary>
            /// The control whose painting the subclass takes over.
            /// </summary>
            private TControl control;

            /// <summary>
            /// WM_PAINT is handed to OnWmPaint and reported as processed with a result of 0; every
            /// other message passes through.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_PAINT)
                {
                    OnWmPaint(ref m);
                    m.Result = 0;
                }
                else
                {
                    base.WndProc(ref m);
                }
            }

            /// <summary>
            /// A null control is reported as an InternalErrorException wrapping
            /// ArgumentNullException.
            /// </summary>
            public GlassSubclass(TControl control)
            {
                if (control is null)
                {
                    throw new InternalErrorException(new ArgumentNullException(nameof(control)));
                }

                this.control = control;
            }
        }

        /// <summary>
        /// Native icon handles per icon and flag pair, kept for the life of the process; each
        /// lookup wraps the same handle, so callers share it.
        /// </summary>
        private static readonly Dictionary<(StockIcon, StockIconFlags), HICON> stockIconCache = [];

        /// <summary>
        /// Every exception except OutOfMemoryException becomes null. A failed lookup is not cached,
        /// so a later call tries again.
        /// </summary>
        internal static Icon? TryGetStockIcon(StockIcon stockIcon, StockIconFlags flags)
        {
            try
            {
                return GetStockIcon(stockIcon, flags);
            }
            catch (Exception ex)
            {
                // Treat non-OOM issues as null.
                if (ex is OutOfMemoryException)
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// The lock spans the native call, so concurrent first requests for the same key make one
        /// SHGetStockIconInfo call. Icon.FromHandle does not take ownership, so disposing the
        /// returned Icon leaves the cached handle usable.
        /// </summary>
        private static Icon GetStockIcon(StockIcon stockIcon, StockIconFlags flags)
        {
            lock (stockIconCache)
            {
                (StockIcon, StockIconFlags) key = (stockIcon, flags);

                if (!stockIconCache.TryGetValue(key, out HICON hIcon))
                {
                    hIcon = GetStockIconImpl(stockIcon, flags);
                    stockIconCache.Add(key, hIcon);
                }

                return Icon.FromHandle((nint)hIcon);
            }
        }

        /// <summary>
        /// StockIcon values are cast directly to SHSTOCKICONID, so the two enums must share
        /// numbering. SHGSI_ICON is always OR-ed in so an icon handle is returned; a failing
        /// HRESULT throws.
        /// </summary>
        private static unsafe HICON GetStockIconImpl(StockIcon stockIcon, StockIconFlags flags)
        {
            SHSTOCKICONID siid = (SHSTOCKICONID)stockIcon;
            uint uFlags = SHGSI_ICON | (uint)flags;

            SHSTOCKICONINFO sii = default;
            sii.cbSize = (uint)sizeof(SHSTOCKICONINFO);

            SHGetStockIconInfo(
                siid,
                uFlags,
                &sii).ThrowOnError("SHGetStockIconInfo");

            return sii.hIcon;
        }

        /// <summary>
        /// The point is in screen coordinates. Returns false when the form has no handle or the
        /// window under the point is not a WinForms control; otherwise it walks Parent links
        /// looking for the form's handle.
        /// </summary>
        internal static bool IsFormUnderPoint(Form form, Point point)
        {
            Validate.IsNotNull(form);

            HWND targetWindow = (HWND)form.Handle;

            if (targetWindow == HWND.NULL)
            {
                return false;
            }

            POINT pt = new POINT(point.X, point.Y);
            HWND hwndPoint = TerraFX.Interop.Windows.Windows.WindowFromPoint(pt);
            // FromChildHandle resolves a native child window to the nearest WinForms control that
            // owns it.
            Control? pointedWindow = Control.FromChildHandle((nint)hwndPoint);

            while (pointedWindow is not null)
            {
                HWND newHwnd;

                try
                {
                    newHwnd = (HWND)pointedWindow.Handle;
                }
                catch (InvalidOperationException)
                {
                    pointedWindow = pointedWindow.Parent;
                    continue;
                }

                if (newHwnd == targetWindow)
                {
                    return true;
                }

                // Only parent links are followed, so an owned form over the target does not count
                // as being in it.
                pointedWindow = pointedWindow.Parent;
            }

            return false;
        }

        /// <summary>
        /// Reads the registry on every access; nothing is cached.
        /// </summary>
        internal static bool IsImmersiveTabletModeEnabled => GetIsImmersiveTabletModeEnabled();

        /// <summary>
        /// Only an integer value of 1 means tablet mode; a missing key or value, any other value,
        /// or a SecurityException gives false.
        /// </summary>
        private static bool GetIsImmersiveTabletModeEnabled()
        {
            try
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\ImmersiveShell");

                if (key is null)
                {
                    return false;
                }

                object? value = key.GetValue("TabletMode", null);

                if (value is int intVal && intVal == 1)
                {
                    return true;
                }
            }
            catch (SecurityException)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns null whenever the registry lacks the needed values.
        /// </summary>
        public static WindowColorizationInfo? GetWindowColorizationInfo()
        {
            return TryGetWindowColorizationInfoFromRegistry();
        }

        /// <summary>
        /// Attempts to retrieve window colorization information by querying the registry directly.
        /// </summary>
        private static WindowColorizationInfo? TryGetWindowColorizationInfoFromRegistry()
        {
            // Returns null when the key, AccentColor or ColorPrevalence is missing or not an
            // integer, or on SecurityException.
            try
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\DWM");

                if (key is null)
                {
                    return default;
                }

                int? accentColor = key.GetValue("AccentColor", null) as int?;
                int? accentColorInactive = key.GetValue("AccentColorInactive", null) as int?;
                int? colorPrevalence = key.GetValue("ColorPrevalence", null) as int?;

                if (accentColor == null || colorPrevalence == null)
                {
                    return default;
                }

                // The DWORD is read as a BGRA value, and then its R and B bytes are exchanged
                // while alpha is forced to 255.
                var bgra32 = ColorBgra32.FromUInt32((uint)accentColor.Value);
                var colorizationColor = ColorBgra32.FromBgra(bgra32.R, bgra32.G, bgra32.B, 255);

                ColorBgra32 rgbAccent;

                // The inactive accent is used only when that value exists and tablet mode is off;
                // otherwise the accent is white.
                if (accentColorInactive is not null && !IsImmersiveTabletModeEnabled)
                {
                    // The inactive value is read with RGBA channel order, made opaque, then
                    // converted to BGRA.
                    var inactiveRgba32 = ColorRgba32.FromUInt32((uint)accentColorInactive.Value);
                    inactiveRgba32.A = 255;
                    var inactiveBgra32 = (ColorBgra32)inactiveRgba32;
                    rgbAccent = inactiveBgra32;
                }
                else
                {
                    rgbAccent = (ColorBgra32)SrgbColors.White;
                }

                // Weighted sum with green counting most, ranging 0 to 2040. Examples: pure blue
                // gives 255, so the text is white; yellow gives 5*255+2*255 = 1785, so the text is
                // black; gray 128 gives exactly 1024 (white), and gray 129 gives 1032 (black).
                ColorBgra32 rgbText = (ColorBgra32)((5 * colorizationColor.G) + (2 * colorizationColor.R) + colorizationColor.B <= 1024
                    ? SrgbColors.White
                    : SrgbColors.Black);

                ColorBgra32 textBkColorHighlight = (ColorBgra32)new ColorGray8(0x99);

                // ColorPrevalence counts as on only when it equals 1.
                WindowColorizationInfo info = new(
                    colorPrevalence == 1,
                    colorizationColor,
                    rgbAccent,
                    rgbText,
                    textBkColorHighlight);

                return info;
            }
            catch (SecurityException)
            {
                return default;
            }
        }

        internal static int GetAeroCaptionBottonsWidth()
        {
            // Scales with the system's small caption button width; e.g. a width of 22 gives 110.
            return GetSystemMetrics(SM_CXSMSIZE) * 5;
        }

        internal static unsafe FormWindowState GetWindowStateFromHandle(HWND hwnd)
        {
            WINDOWPLACEMENT wp = default;
            // GetWindowPlacement requires length to be set first; if the call fails the state is
            // reported as Normal.
            wp.length = (uint)Unsafe.SizeOf<WINDOWPLACEMENT>();

            if (!GetWindowPlacement(hwnd, &wp))
            {
                return FormWindowState.Normal;
            }

            switch (wp.showCmd)
            {
                case SW_SHOWNORMAL:
                case SW_SHOWNOACTIVATE:
                case SW_SHOW:
                case SW_SHOWNA:
                case SW_RESTORE:
                    return FormWindowState.Normal;

                // SW_MAXIMIZE has the same value as SW_SHOWMAXIMIZED, so this case also covers
                // windows that were shown maximized.
                case SW_MAXIMIZE:
                    return FormWindowState.Maximized;

                case SW_SHOWMINIMIZED:
                case SW_MINIMIZE:
                case SW_SHOWMINNOACTIVE:
                    return FormWindowState.Minimized;

                // Hidden windows and any unlisted show command report Normal.
                case SW_HIDE:
                default:
                    return FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Converts the key-state flags of a mouse message into MouseButtons; Shift and Ctrl bits
        /// are ignored. Example: 0x0021 gives Left | XButton1.
        /// </summary>
        internal static MouseButtons ConvertNativeKeyStateToMouseButtons(int fwKeys)
        {
            const int MK_LBUTTON = 0x0001;
            const int MK_RBUTTON = 0x0002;
            const int MK_MBUTTON = 0x0010;

            const int MK_XBUTTON1 = 0x0020;
            const int MK_XBUTTON2 = 0x0040;

            MouseButtons buttons = MouseButtons.None;

            if ((fwKeys & MK_LBUTTON) != 0)
            {
                buttons |= MouseButtons.Left;
            }

            if ((fwKeys & MK_RBUTTON) != 0)
            {
                buttons |= MouseButtons.Right;
            }

            if ((fwKeys & MK_MBUTTON) != 0)
            {
                buttons |= MouseButtons.Middle;
            }

            if ((fwKeys & MK_XBUTTON1) != 0)
            {
                buttons |= MouseButtons.XButton1;
            }

            if ((fwKeys & MK_XBUTTON2) != 0)
            {
                buttons |= MouseButtons.XButton2;
            }

            return buttons;
        }

        internal static unsafe void EnableUxThemeDarkMode(nint hwnd, bool enable)
        {
            if (!WindowsUtil.IsWin10v1809OrLater)
            {
                // Dark mode is unsupported by older versions of UxTheme.
                return;
            }

            if (enable)
            {
                // Enabling applies the DarkMode_Explorer theme class; disabling passes null so the
                // window goes back to its default theme. The HRESULT is ignored in both cases.
                fixed (char* themeNamePtr = "DarkMode_Explorer")
                {
                    _ = SetWindowTheme((HWND)hwnd, themeNamePtr, null);
                }
            }
            else
            {
                _ = SetWindowTheme((HWND)hwnd, null, null);
            }
        }

        internal static void SetWindowCornersToRoundSmall(nint hwnd)
        {
            // Requests small rounded corners; does nothing before Windows 11.
            SetWindowCornerPreference(hwnd, DWM_WINDOW_CORNER_PREFERENCE.DWMWCP_ROUNDSMALL);
        }

        /// <summary>
        /// A no-op before Windows 11; the HRESULT from DwmSetWindowAttribute is ignored, so a
        /// rejected preference goes unreported.
        /// </summary>
        private static unsafe void SetWindowCornerPreference(nint hwnd, DWM_WINDOW_CORNER_PREFERENCE cornerPreference)
        {
            if (!WindowsUtil.IsWin11OrLater)
            {
                return;
            }

            uint cornerPreferenceU32 = (uint)cornerPreference;

            _ = DwmSetWindowAttribute(
                (HWND)hwnd,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_WINDOW_CORNER_PREFERENCE,
                &cornerPreferenceU32,
                sizeof(uint));
        }
    }
}
