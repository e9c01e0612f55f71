/*
 * Collects thin wrappers over Win32 calls. The error helpers build exceptions whose message joins
 * the caller's text, the numeric code, its NativeErrors name and the system message text, and they
 * convert the code to an HRESULT. FormatMessage and GetModuleFileNameW manage native buffers and
 * free them in finally blocks. The remaining members adapt managed arguments to native ones:
 * rounding MulDiv arithmetic, message-parameter unpacking, window and process ids, gesture
 * configuration, null-terminated string lengths, and wait functions that pin spans of handles for
 * the duration of the call.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop
{
    internal static partial class WindowsUtil
    {
        /// <summary>
        /// Marked DoesNotReturn so flow analysis at call sites treats the code after the call as
        /// unreachable; it always throws the exception that CreateExceptionForError builds.
        /// </summary>
        [DoesNotReturn]
        public static void ThrowWin32Error(string message, int lastWin32Error)
        {
            throw CreateExceptionForError(lastWin32Error, message);
        }

        /// <summary>
        /// Builds the caller text from the method name and the return value's ToString, for example
        /// "CreateFileW returned -1", and then shares the formatting below.
        /// </summary>
        public static Exception CreateExceptionForError<T>(int win32Error, string win32Method, T returnVal)
        {
            string secondPart = win32Method + " returned " + returnVal.ToString();

            return CreateExceptionForError(win32Error, secondPart);
        }

        public static unsafe Exception CreateExceptionForError(int win32Error, string baseMessage)
        {
            // For code 5 and the text "Open failed", this reads: Open failed (5, name): 'system
            // text'. Casting to NativeErrors prints the bare number when no member matches.
            string errorMessage = $"{baseMessage} ({win32Error}, {(NativeErrors)win32Error}): '{FormatMessage((uint)win32Error)}'";

            // HRESULT_FROM_WIN32 moves the code into the Win32 facility, so 5 becomes 0x80070005;
            // ExceptionFactory receives that HRESULT, not the raw code.
            return ExceptionFactory.CreateFromHR(HRESULT_FROM_WIN32(win32Error), errorMessage);
        }

        public static string FormatMessage(uint dwErrorCode)
        {
            // Falls back to the decimal code, for example "1234", when the system has no text for
            // it.
            return TryFormatMessage(dwErrorCode) ?? dwErrorCode.ToString();
        }

        public static unsafe string? TryFormatMessage(uint dwErrorCode)
        {
            char* pMessageBuffer = null;

            // With ALLOCATE_BUFFER, lpBuffer is taken as the address of a pointer that the system
            // fills with a LocalAlloc buffer, which is why &pMessageBuffer is cast. IGNORE_INSERTS
            // leaves %1-style placeholders literal, because no arguments are supplied. Language 0
            // lets the system choose the language.
            uint result = FormatMessageW(
                dwFlags: FORMAT_MESSAGE_FROM_SYSTEM |
                         FORMAT_MESSAGE_IGNORE_INSERTS |
                         FORMAT_MESSAGE_ALLOCATE_BUFFER,
                lpSource: null,
                dwMessageId: dwErrorCode,
                dwLanguageId: 0,
                lpBuffer: (char*)&pMessageBuffer,
                nSize: 0,
                Arguments: null);

            // Zero means the call failed or the system has no text for the code; either way null
            // tells callers to fall back.
            if (result == 0 || pMessageBuffer == null)
            {
                return null;
            }

            string? message;

            try
            {
                // Copies up to the terminating null, so the native buffer can be freed right
                // after; the text is kept as is, including any trailing line break.
                message = new string(pMessageBuffer);
            }
            finally
            {
                // In finally, so the LocalAlloc buffer is released even if the string copy throws.
                LocalFree((HLOCAL)pMessageBuffer);
            }

            return message;
        }

        public static int WIN32_FROM_HRESULT(HRESULT hr)
        {
            // The inverse of HRESULT_FROM_WIN32: a failure in the Win32 facility keeps only its low
            // 16 bits, e.g. 0x80070005 gives 5; any other value is returned unchanged.
            return (hr & unchecked((int)0xffff0000)) == unchecked((int)0x80070000) ? (hr & 0xffff) : hr;
        }

        /// <summary>
        /// Follows the Win32 MulDiv convention: number times numerator over denominator, computed
        /// in 64 bits and rounded half away from zero, with -1 for a zero denominator or overflow.
        /// </summary>
        public static int MulDiv(int number, int numerator, int denominator)
        {
            return MulDivImpl(number, numerator, denominator);
        }

        private static int MulDivImpl(int number, int numerator, int denominator)
        {
            if (denominator == 0)
            {
                // A zero denominator returns -1 before anything else, even when a factor is 0.
                return -1;
            }

            if (number == 0 || numerator == 0)
            {
                // A zero factor gives 0 whatever the nonzero denominator is.
                return 0;
            }

            // int.MinValue for either factor counts as overflow and returns -1.
            if (number == int.MinValue
                || numerator == int.MinValue)
            {
                return -1;
            }

            // The product of two ints always fits in a long, for example 2,000,000,000 × 3 =
            // 6,000,000,000, so it cannot overflow here.
            long signed_quotient = (long)number * numerator;
            long signed_denominator = denominator;

            // Moving the denominator's sign into the quotient keeps the divisor positive, so the
            // rounding below depends only on the quotient's sign.
            if (signed_denominator < 0)
            {
                signed_quotient = -signed_quotient;
                signed_denominator = -signed_denominator;
            }

            // Adds or subtracts half the divisor before truncating division to round half away
            // from zero: 7*1/2 gives (7+1)/2 = 4, and -7*1/2 gives (-7-1)/2 = -4.
            long result = signed_quotient >= 0 ?
                    (signed_quotient + (signed_denominator / 2)) / signed_denominator :
                    (signed_quotient - (signed_denominator / 2)) / signed_denominator;

            // The bounds are symmetric at ±int.MaxValue, so a result of exactly int.MinValue also
            // returns -1.
            if (result > int.MaxValue || result < -int.MaxValue)
            {
                return -1;
            }

            return (int)result;
        }

        public static ushort GET_POINTER_MESSAGE_FLAGS_WPARAM(nint wParam)
        {
            // HIWORD takes bits 16 to 31 of wParam, which is where pointer messages carry their
            // flags.
            return HIWORD(wParam);
        }

        public static Point2Int32 GET_X_Y_LPARAM(nint lParam)
        {
            // Both macros read their 16-bit word as signed, so a low word of 0xFFFF gives x = -1,
            // as for points left of or above the origin.
            return new(GET_X_LPARAM(lParam), GET_Y_LPARAM(lParam));
        }

        /// <summary>
        /// Returns null for ordinary failures; exceptions that ExceptionUtil judges critical still
        /// propagate.
        /// </summary>
        public static string? TryGetModuleFileName(HMODULE hModule)
        {
            try
            {
                return GetModuleFileNameW(hModule);
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                return null;
            }
        }

        public static unsafe string GetModuleFileNameW(HMODULE hModule)
        {
            NativeAlloc<char> buffer = default;

            try
            {
                // Attempts use 1024 characters, then 2048, and so on up to 524288; when doubling
                // reaches 1,048,576, the loop throws instead of trying again.
                const uint InitialBufferSize = 1024;
                const uint MaxBufferSize = 1024 * 1024;

                uint bufferSize = InitialBufferSize;

                do
                {
                    // Releases the too-small buffer from the previous attempt before allocating a
                    // larger one; on the first pass, buffer still holds its default value.
                    buffer.Dispose();

                    if (bufferSize >= MaxBufferSize)
                    {
                        throw new InternalErrorException($"{nameof(GetModuleFileNameW)}() kept asking for a larger and larger buffer");
                    }

                    buffer = NativeAlloc.New<char>(bufferSize, zeroFill: true);

                    uint size = TerraFX.Interop.Windows.Windows.GetModuleFileNameW(hModule, (char*)buffer, bufferSize);
                    // Read immediately after the call, before any other call can overwrite the
                    // thread's last error.
                    int lastWin32Error = Marshal.GetLastSystemError();

                    // A zero length throws. ERROR_INSUFFICIENT_BUFFER means the path was cut to
                    // fit, so the loop retries with double the size; otherwise the loop stops and
                    // the buffer is used.
                    if (size == 0)
                    {
                        ThrowWin32Error($"{nameof(GetModuleFileNameW)}() returned 0", lastWin32Error);
                    }
                    else if (lastWin32Error != ERROR_INSUFFICIENT_BUFFER)
                    {
                        break;
                    }

                    bufferSize *= 2;
                }
                while (true);

                // Copies the path up to its first null character into a managed string; the
                // finally block then frees the native buffer.
                return Marshal.PtrToStringUni((nint)(void*)buffer)!;
            }
            finally
            {
                buffer.Dispose();
            }
        }

        public static unsafe void GetNonClientMetrics(out NONCLIENTMETRICSW metrics)
        {
            // cbSize must be set before the call, because SystemParametersInfoW uses it to tell
            // which structure layout the caller passes.
            metrics = new()
            {
                cbSize = (uint)Unsafe.SizeOf<NONCLIENTMETRICSW>()
            };

            // Pinned so the native call writes the metrics straight into the out parameter.
            fixed (NONCLIENTMETRICSW* pMetrics = &metrics)
            {
                if (!(bool)SystemParametersInfoW(
                    SPI_GETNONCLIENTMETRICS,
                    0,
                    pMetrics,
                    0))
                {
                    // Read before building the message, so that work cannot overwrite the last
                    // error.
                    int lastWin32Error = Marshal.GetLastSystemError();

                    ThrowWin32Error($"{nameof(SystemParametersInfoW)}() returned FALSE", lastWin32Error);
                }
            }
        }

        public static unsafe uint GetWindowProcessId(nint hwnd)
        {
            uint pid;
            // Only the process id written to pid is kept; the thread id that the function returns
            // is discarded.
            GetWindowThreadProcessId((HWND)hwnd, &pid);
            return pid;
        }

        public static unsafe uint GetWindowThreadId(nint hwnd)
        {
            uint pid;
            // Same call as above, but here the return value, the id of the window's creating
            // thread, is the result, and pid is discarded.
            return GetWindowThreadProcessId((HWND)hwnd, &pid);
        }

        public static unsafe bool SetGestureConfig(
            HWND hwnd,
            uint dwGestureID,
            uint dwGestureWant,
            uint dwGestureBlock)
        {
            // A single entry for the given gesture id: dwWant lists the options to receive and
            // dwBlock the options to suppress.
            GESTURECONFIG gc =
                new()
                {
                    dwID = dwGestureID,
                    dwWant = dwGestureWant,
                    dwBlock = dwGestureBlock
                };
            // Passes the reserved value 0, an entry count of one and the structure size; the BOOL
            // result converts to bool.
            return TerraFX.Interop.Windows.Windows.SetGestureConfig(hwnd, 0, 1, &gc, (uint)sizeof(GESTURECONFIG));
        }

        public static unsafe int GetStringLength(char* psz)
        {
            // Precondition: psz must be null-terminated within int.MaxValue characters.
            return GetStringLength(psz, int.MaxValue);
        }

        public static unsafe int GetStringLength(char* psz, int maxLength)
        {
            // Returns the index of the first null character, or maxLength if none occurs within
            // that many characters; "ab\0" gives 2, and a maxLength of 0 gives 0 without reading.
            for (int i = 0; i < maxLength; ++i)
            {
                if (psz[i] == 0)
                {
                    return i;
                }
            }

            return maxLength;
        }

        public static int GetStringLength(ReadOnlySpan<char> sz)
        {
            // Same rule for spans: the position of the first null character, or the full length
            // when there is none; an empty span gives 0.
            int i = sz.IndexOf('\0');
            return i >= 0 ? i : sz.Length;
        }

        public static unsafe HRESULT CoWaitForMultipleHandles(
            CoWaitFlags flags,
            int millisecondsTimeout,
            ReadOnlySpan<HANDLE> handles,
            out int index)
        {
            // Assigned first because out parameters must be assigned; pinning it lets the native
            // call write the signaled handle's index straight into it.
            index = 0;

            // For an empty span the pinned reference is null, so an empty handle list passes a
            // null pointer with a count of 0.
            fixed (HANDLE* pHandles = &(handles.GetPinnableReference()))
            fixed (int* pIndex = &index)
            {
                // The unchecked cast turns a timeout of -1 into 0xFFFFFFFF, which is INFINITE.
                return TerraFX.Interop.Windows.Windows.CoWaitForMultipleHandles(
                    (uint)flags,
                    unchecked((uint)millisecondsTimeout),
                    (uint)handles.Length,
                    pHandles,
                    (uint*)pIndex);
            }
        }

        public static unsafe int MsgWaitForMultipleObjectsEx(
            ReadOnlySpan<HANDLE> handles,
            int millisecondsTimeout,
            QueueStatusMask wakeMask,
            MessageWaitForMultipleObjectsFlag flags)
        {
            fixed (HANDLE* pHandles = &(handles.GetPinnableReference()))
            {
                // The native DWORD comes back as an int: an index into handles, handles.Length
                // when input arrives, or a status such as WAIT_FAILED, which becomes -1.
                return (int)TerraFX.Interop.Windows.Windows.MsgWaitForMultipleObjectsEx(
                    (uint)handles.Length,
                    pHandles,
                    (uint)millisecondsTimeout,
                    (uint)wakeMask,
                    (uint)flags);
            }
        }

        public static int SleepEx(int millisecondsTimeout, bool alertable)
        {
            // Returns 0 when the full time elapsed, or WAIT_IO_COMPLETION when an APC ends an
            // alertable sleep early.
            return (int)TerraFX.Interop.Windows.Windows.SleepEx((uint)millisecondsTimeout, alertable);
        }

        public static int WaitForMultipleObjectsEx(ReadOnlySpan<nint> handles, bool waitAll, int millisecondsTimeout, bool alertable)
        {
            // Reinterprets the nint span as HANDLE values in place, without copying, since each
            // HANDLE holds one pointer-sized value.
            return WaitForMultipleObjectsEx(
                handles.Cast<nint, HANDLE>(),
                waitAll,
                millisecondsTimeout,
                alertable);
        }

        public static unsafe int WaitForMultipleObjectsEx(
            ReadOnlySpan<HANDLE> handles,
            bool waitAll,
            int millisecondsTimeout,
            bool alertable)
        {
            fixed (HANDLE* pHandles = &(handles.GetPinnableReference()))
            {
                // The native DWORD comes back as an int: WAIT_OBJECT_0 or WAIT_ABANDONED_0 plus an
                // index, WAIT_IO_COMPLETION, WAIT_TIMEOUT, or WAIT_FAILED as -1.
                return (int)TerraFX.Interop.Windows.Windows.WaitForMultipleObjectsEx(
                    (uint)handles.Length,
                    pHandles,
                    waitAll,
                    (uint)millisecondsTimeout,
                    alertable);
            }
        }
    }
}
