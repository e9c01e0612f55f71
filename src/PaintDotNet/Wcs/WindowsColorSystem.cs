/*
 * Reads display color capabilities from ColorProfileGetDeviceCapabilities into wrapper structs;
 * the overload chosen by the out type decides whether the gamma table record or the MHC2 record is
 * requested. When OSInfo.IsWin11v24H2OrLater is false, both overloads return false without
 * calling. Otherwise they write the native result straight into the wrapper through Unsafe.As and
 * report a failing HRESULT as false. Any non-critical exception is logged to the console before
 * returning false.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;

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
            vcgtCaps = default;

            var hr = Windows2.ColorProfileGetDeviceCapabilities(
                (WCS_PROFILE_MANAGEMENT_SCOPE)scope,
                Unsafe.BitCast<long, LUID>(targetAdapterID),
                (uint)sourceID,
                out Unsafe.As<WcsVideoCardGammaTableCapabilities, WCS_DEVICE_VCGT_CAPABILITIES>(ref vcgtCaps));

            return hr.SUCCEEDED;
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            Console.WriteLine("Exception when calling mscms.dll!ColorProfileGetDeviceCapabilities: " + ex.ToString());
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
            // Zeroed before the call, so a failed call still leaves a defined value.
            mhc2Caps = default;

            var hr = Windows2.ColorProfileGetDeviceCapabilities(
                (WCS_PROFILE_MANAGEMENT_SCOPE)scope,
                Unsafe.BitCast<long, LUID>(targetAdapterID),
                (uint)sourceID,
                out Unsafe.As<WcsMicrosoftHardwareColorV2Capabilities, WCS_DEVICE_MHC2_CAPABILITIES>(ref mhc2Caps));

            return hr.SUCCEEDED;
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            Console.WriteLine("Exception when calling mscms.dll!ColorProfileGetDeviceCapabilities: " + ex.ToString());
            mhc2Caps = default;
            return false;
        }
    }
}
