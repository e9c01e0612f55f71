/*
 * Holds Win32 helpers that turn an error code into an exception with a formatted message. It also
 * wraps the icon, cursor, window, gesture and system metric calls. It converts between RECT or
 * POINT and the managed rectangle and point types, and scans for a NUL terminator within a bound.
 */
using PaintDotNet.Interop;
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using PaintDotNet.Rendering;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer
{
    internal static partial class WindowsUtil
    {
        /// <summary>
        /// DoesNotReturn lets callers' flow analysis treat code after this call as unreachable. The
        /// method always throws.
        /// </summary>
        [DoesNotReturn]
        public static void ThrowWin32Error(string message, int lastWin32Error)
        {
            throw CreateExceptionForError(lastWin32Error, message);
        }

        /// <summary>
        /// Builds the message from the method name and the return value's ToString. For example,
        /// ("GetIconInfo", false) gives "GetIconInfo returned False". It then delegates to the
        /// overload below.
        /// </summary>
        public static Exception CreateExceptionForError<T>(int win32Error, string win32Method, T returnVal)
        {
            string message = win32Method + " returned " + returnVal.ToString();
            return CreateExceptionForError(win32Error, message);
        }

        /// <summary>
        /// Appends the numeric code and its NativeErrors name, which Enum.ToString renders as the
        /// number again when no member matches. HRESULT_FROM_WIN32 turns error 2 into 0x80070002,
        /// and the exception is built from that HRESULT.
        /// </summary>
        public static Exception CreateExceptionForError(int win32Error, string baseMessage)
        {
            string exMessage = string.Format("{0} ({1}, {2})", baseMessage, win32Error, ((NativeErrors)win32Error).ToString());
            return ExceptionFactory.CreateFromHR((int)TerraFX.Interop.Windows.Windows.HRESULT_FROM_WIN32(win32Error), exMessage);
        }

        /// <summary>
        /// Pins the caller's struct and reinterprets it as ICONINFO, which relies on the two types
        /// having the same layout. The struct's fIcon field tells the OS whether to make a cursor
        /// or an icon. A NULL result throws; otherwise the owning handle is returned.
        /// </summary>
        public static unsafe SafeCursorHandle CreateCursorIndirect(ref SafeICONINFO iconInfo)
        {
            fixed (SafeICONINFO* pIconInfo = &iconInfo)
            {
                HICON hIcon = TerraFX.Interop.Windows.Windows.CreateIconIndirect((ICONINFO*)pIconInfo);
                if (hIcon == HICON.NULL)
                {
                    int lastWin32Error = Marshal.GetLastWin32Error();
                    ThrowWin32Error("CreateCursorIndirect() returned NULL", lastWin32Error);
                }

                return new SafeCursorHandle((nint)hIcon, true);
            }
        }

        public static unsafe SafeIconHandle CreateIconIndirect(ref SafeICONINFO iconInfo)
        {
            fixed (SafeICONINFO* pIconInfo = &iconInfo)
            {
                HICON hIcon = TerraFX.Interop.Windows.Windows.CreateIconIndirect((ICONINFO*)pIconInfo);
                return new SafeIconHandle((nint)hIcon, true);
            }
        }

        /// <summary>
        /// The high word of a WM_POINTER wParam carries the pointer message flags.
        /// </summary>
        public static ushort GET_POINTER_MESSAGE_FLAGS_WPARAM(nint wParam)
        {
            return HIWORD(wParam);
        }

        /// <summary>
        /// Both coordinates are sign-extended from 16 bits. For example, lParam 0xFFFF0010 yields x
        /// 16 and y -1, as happens for positions above or left of the origin.
        /// </summary>
        public static Point2Int32 GET_X_Y_LPARAM(nint lParam)
        {
            return new Point2Int32(GET_X_LPARAM(lParam), GET_Y_LPARAM(lParam));
        }

        /// <summary>
        /// GetIconInfo fills the struct with bitmap handles that it creates. The struct is
        /// reinterpreted as SafeICONINFO under the same layout assumption as the create methods.
        /// </summary>
        public static unsafe SafeICONINFO GetIconInfo(SafeIconHandle hIcon)
        {
            ICONINFO iconInfo = default;

            using (var hIconV = hIcon.UseHandleT<HICON>())
            {
                if (!TerraFX.Interop.Windows.Windows.GetIconInfo(hIconV.Value, &iconInfo))
                {
                    int lastWin32Error = Marshal.GetLastWin32Error();
                    ThrowWin32Error("GetIconInfo() returned FALSE", lastWin32Error);
                }

                return Unsafe.As<ICONINFO, SafeICONINFO>(ref iconInfo);
            }
        }

        /// <summary>
        /// cbSize must be set before the call because SystemParametersInfoW checks it against the
        /// structure size it expects.
        /// </summary>
        public static unsafe void GetNonClientMetrics(out NONCLIENTMETRICSW metrics)
        {
            metrics = default;
            metrics.cbSize = (uint)Unsafe.SizeOf<NONCLIENTMETRICSW>();

            fixed (NONCLIENTMETRICSW* pMetrics = &metrics)
            {
                const uint SPI_GETNONCLIENTMETRICS = 0x0029;

                if (!SystemParametersInfoW(SPI_GETNONCLIENTMETRICS, 0, pMetrics, 0))
                {
                    int lastWin32Error = Marshal.GetLastWin32Error();
                    ThrowWin32Error($"{nameof(SystemParametersInfoW)}() returned FALSE", lastWin32Error);
                }
            }
        }

        public static unsafe uint GetWindowProcessId(nint hwnd)
        {
            uint backProcessId;
            GetWindowThreadProcessId((HWND)hwnd, &backProcessId);
            return backProcessId;
        }

        /// <summary>
        /// GetWindowThreadProcessId returns the thread id and writes the process id through the
        /// pointer. Here the process id is discarded, while GetWindowProcessId above keeps only
        /// that value.
        /// </summary>
        public static unsafe uint GetWindowThreadId(nint hwnd)
        {
            uint backProcessId;
            return GetWindowThreadProcessId((HWND)hwnd, &backProcessId);
        }

        /// <summary>
        /// Applies a single configuration entry (count 1) for one gesture id. The BOOL result is
        /// returned rather than thrown on.
        /// </summary>
        public static unsafe bool SetGestureConfig(HWND hwnd, uint dwGestureID, uint dwGestureWant, uint dwGestureBlock)
        {
            GESTURECONFIG gestureConfig = default;
            gestureConfig.dwID = dwGestureID;
            gestureConfig.dwWant = dwGestureWant;
            gestureConfig.dwBlock = dwGestureBlock;

            BOOL retval = TerraFX.Interop.Windows.Windows.SetGestureConfig(
                hwnd,
                0,
                1,
                &gestureConfig,
                (uint)sizeof(GESTURECONFIG));

            return retval;
        }

        public static RECT ConvertToRECT(RectInt32 rect)
        {
            return new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        public static RECT ConvertToRECT(Rectangle rect)
        {
            return new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        public static POINT ConvertToPOINT(Point point)
        {
            return new POINT(point.X, point.Y);
        }

        /// <summary>
        /// RECT stores right and bottom edges, so both conversions build from edges rather than
        /// from width and height. For example, left 10 and right 30 give width 20.
        /// </summary>
        public static RectInt32 ConvertToRectInt32(RECT rect)
        {
            return RectInt32.FromEdges(rect.left, rect.top, rect.right, rect.bottom);
        }

        public static Rectangle ConvertToRectangle(RECT rect)
        {
            return Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
        }

        /// <summary>
        /// Returns the index of the first NUL within maxLength chars, or maxLength if none is
        /// found. For example, "ab\0" with maxLength 10 gives 2. A maxLength of zero or less is
        /// returned without reading p.
        /// </summary>
        public static unsafe int GetStringLength(char* p, int maxLength)
        {
            for (int i = 0; i < maxLength; ++i)
            {
                char c = p[i];

                if (c == '\0')
                {
                    return i;
                }
            }

            return maxLength;
        }
    }
}
