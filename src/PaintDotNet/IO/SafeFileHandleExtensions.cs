using System.Buffers;
using Microsoft.Win32.SafeHandles;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.IO;

using Windows = TerraFX.Interop.Windows.Windows;

internal static unsafe class SafeFileHandleExtensions
{
    /// <summary>
    /// Returns the final path of the specified file handle.
    /// </summary>
    /// <param name="fileHandle">The file handle to get the path of.</param>
    /// <returns>The resolved, absolute path of the file handle.</returns>
    public static string GetFinalPath(this SafeFileHandle fileHandle)
    {
        Validate.IsNotNull(fileHandle);

        using (var hValue = fileHandle.UseHandle())
        {
            if (!hValue.HasValue)
            {
                throw new IOException("Could not add a reference to the file handle.");
            }

            // The handle stays valid while hValue is in scope, because UseHandle holds a reference
            // that keeps it from being closed mid-call.
            HANDLE h = (HANDLE)hValue.Value;

            // Called with a null buffer, the function returns the needed size including the
            // terminating NUL. For example, a result of 21 means 20 path characters.
            uint length = Windows.GetFinalPathNameByHandleW(h, null, 0, 0);

            if (length == 0)
            {
                throw new IOException("Could not determine the resolved path of the file handle.");
            }

            return string.Create(
                (int)(length - 1),
                h,
                static (destination, handleValue) =>
                {
                    // string.Create's buffer holds exactly length-1 characters. Passing Length+1
                    // below lets Windows write the NUL into the string's own terminator slot.
                    fixed (char* pDestination = &destination.GetPinnableReference())
                    {
                        uint length2 = Windows.GetFinalPathNameByHandleW(handleValue, pDestination, (uint)(destination.Length + 1), 0);

                        // On success the function returns the count without the NUL; any other
                        // value, such as a path that changed in between, is an error.
                        if (length2 != destination.Length)
                        {
                            throw new IOException("Could not resolve the path of the file handle.");
                        }
                    }
                });
        }
    }

    /// <summary>
    /// Attempts to set whether or not the specified file handle will be protected from being closed.
    /// </summary>
    /// <param name="fileHandle">The file handle to operate on.</param>
    /// <param name="protectFromClose">Whether to protect the file handle from being closed.</param>
    /// <returns>A value indicating whether the operation succeeded.</returns>
    public static bool TrySetProtectFromClose(this SafeFileHandle fileHandle, bool protectFromClose)
    {
        Validate.IsNotNull(fileHandle);

        using (var hValue = fileHandle.UseHandle())
        {
            if (!hValue.HasValue)
            {
                // Value has been closed
                return false;
            }

            // The mask limits the change to the protect-from-close flag, leaving other handle
            // flags such as inheritance untouched.
            return Windows.SetHandleInformation((HANDLE)hValue.Value, Windows.HANDLE_FLAG_PROTECT_FROM_CLOSE, protectFromClose ? (uint)Windows.HANDLE_FLAG_PROTECT_FROM_CLOSE : 0);
        }
    }
}
