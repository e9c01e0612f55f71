/*
 * Reports whether Windows battery saver is on by reading SYSTEM_POWER_STATUS from
 * GetSystemPowerStatus, raising a Win32 error if the query fails.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Runtime;

internal static class PowerManagement
{
    public static unsafe bool IsBatterySaverEnabled
    {
        get
        {
            SYSTEM_POWER_STATUS aux = default;

            if (!GetSystemPowerStatus(&aux))
            {
                int err = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("GetSystemPowerStatus() returned FALSE", err);
            }

            // SystemStatusFlag is 1 when battery saver is on and 0 when it is off, so any other
            // value also yields false.
            return (aux.SystemStatusFlag == 1);
        }
    }
}
