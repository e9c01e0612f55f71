/*
 * Queries Windows for the current global memory status through GlobalMemoryStatusEx and returns it
 * wrapped in a GlobalMemoryStatus, raising a Win32 error if the call fails.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Runtime;

internal static class MemoryInfo
{
    public static unsafe GlobalMemoryStatus GlobalStatus
    {
        get
        {
            MEMORYSTATUSEX ms = default;
            // GlobalMemoryStatusEx requires dwLength to hold the struct size before the call.
            ms.dwLength = (uint)sizeof(MEMORYSTATUSEX);

            if (!GlobalMemoryStatusEx(&ms))
            {
                int err = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("GlobalMemoryStatusEx returned FALSE", err);
            }

            return new GlobalMemoryStatus(in ms);
        }
    }
}
