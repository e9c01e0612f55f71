/*
 * Reports whether battery saver is on by asking Windows for the system power status.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer;

using Windows = TerraFX.Interop.Windows.Windows;

internal static class PowerManagement
{
    /// <summary>
    /// Failure throws through WindowsUtil.ThrowWin32Error with the last Win32 error; otherwise only
    /// a SystemStatusFlag of exactly 1 counts as enabled.
    /// </summary>
    public static unsafe bool IsBatterySaverEnabled
    {
        get
        {
            SYSTEM_POWER_STATUS status = new SYSTEM_POWER_STATUS();
            bool success = Windows.GetSystemPowerStatus(&status);
            if (!success)
            {
                int gle = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error(@"GetSystemPowerStatus() returned FALSE", gle);
            }

            return status.SystemStatusFlag == 1;
        }
    }
}
