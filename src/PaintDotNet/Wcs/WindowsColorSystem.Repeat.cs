/*
 * Queries a display's color capabilities through ColorProfileGetDeviceCapabilities. The out struct
 * type of each overload picks which capability record is filled: gamma table or MHC2. When
 * OSInfo.IsWin11v24H2OrLater is false, both overloads return false without calling. The native
 * result is written straight into the wrapper with Unsafe.As, which relies on each wrapper holding
 * exactly one field of the native struct type. Any non-critical exception is logged to the console
 * and turned into false.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using Windows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Wcs;

internal static class WindowsColorSystem
{
    public static bool TryGetDeviceCapabilities(
        WcsProfileManagementScope scope,
        long targetAdapterID,
        int sourceID,
        out WcsVideoCardGammaTableCapabilities vcgtCaps)
    {
        if (!OSInfo.IsWin11v24H2OrLater)
        {
            vcgtCaps = default;
            return false;
        }

        try
        {
            // Zeroed first, so the out value is defined even if the call fails.
            vcgtCaps = default;
            // On little-endian hardware the low 32 bits become LowPart and the high 32 bits become
            // HighPart: 0x0000000100000002 gives LowPart 2 and HighPart 1.
            LUID targetAdapterLuid = Unsafe.BitCast<long, LUID>(targetAdapterID);

            var hr = Windows2.ColorProfileGetDeviceCapabilities(
                scope,
                targetAdapterLuid,
                unchecked((uint)sourceID),
                out Unsafe.As<WcsVideoCardGammaTableCapabilities, WCS_DEVICE_VCGT_CAPABILITIES>(ref vcgtCaps));
            
            // A failing HRESULT is reported as false, not thrown.
            return hr.SUCCEEDED;
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            Console.WriteLine($"Exception when calling mscms.dll!ColorProfileGetDeviceCapabilities: {ex.ToString()}");
            vcgtCaps = default;
            return false;
        }
    }

    public static bool TryGetDeviceCapabilities(
        WcsProfileManagementScope scope,
        long targetAdapterID,
        int sourceID,
        out WcsMicrosoftHardwareColorV2Capabilities mhc2Caps)
    {
        if (!OSInfo.IsWin11v24H2OrLater)
        {
            mhc2Caps = default;
            return false;
        }

        try
        {
            mhc2Caps = default;
            LUID targetAdapterLuid = Unsafe.BitCast<long, LUID>(targetAdapterID);

            var hr = Windows2.ColorProfileGetDeviceCapabilities(
                scope,
                targetAdapterLuid,
                unchecked((uint)sourceID),
                out Unsafe.As<WcsMicrosoftHardwareColorV2Capabilities, WCS_DEVICE_MHC2_CAPABILITIES>(ref mhc2Caps));

            return hr.SUCCEEDED;
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            Console.WriteLine($"Exception when calling mscms.dll!ColorProfileGetDeviceCapabilities: {ex.ToString()}");
            mhc2Caps = default;
            return false;
        }
    }
}
