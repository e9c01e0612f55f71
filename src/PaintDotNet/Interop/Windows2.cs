/*
 * Holds Win32 constants used by the interop code, plus typed wrappers for
 * ColorProfileGetDeviceCapabilities where the output struct type chooses which capability kind is
 * queried.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static class Windows2
{
    /// <summary>
    /// This HRESULT has its high bit set, so unchecked is needed to store it in an int as a
    /// negative value.
    /// </summary>
    public const int COR_E_INVALIDOPERATION = unchecked((int)0x80131509u);

    public const uint RPC_C_AUTHN_WINNT = 10;

    public const uint RPC_C_AUTHZ_NONE = 0x0000;

    public const uint RPC_C_AUTHN_LEVEL_CALL = 0x0003;
    public const uint RPC_C_IMP_LEVEL_IMPERSONATE = 0x0003;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static unsafe HRESULT ColorProfileGetDeviceCapabilities(
        WCS_PROFILE_MANAGEMENT_SCOPE scope,
        LUID targetAdapterID,
        uint sourceID,
        out WCS_DEVICE_VCGT_CAPABILITIES vcgtCaps)
    {
        // The out struct is pinned so its address can go to native code, and its Size field is
        // filled in before the call to tell the API how large a struct it received.
        fixed (WCS_DEVICE_VCGT_CAPABILITIES* pVcgtCaps = &vcgtCaps)
        {
            pVcgtCaps->Size = (uint)sizeof(WCS_DEVICE_VCGT_CAPABILITIES);

            return TerraFX.Interop.Windows.Windows.ColorProfileGetDeviceCapabilities(
                scope,
                targetAdapterID,
                sourceID,
                WCS_DEVICE_CAPABILITIES_TYPE.VideoCardGammaTable,
                pVcgtCaps);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static unsafe HRESULT ColorProfileGetDeviceCapabilities(
        WCS_PROFILE_MANAGEMENT_SCOPE scope,
        LUID targetAdapterID,
        uint sourceID,
        out WCS_DEVICE_MHC2_CAPABILITIES mch2Caps)
    {
        // Follows the same pattern as the overload above, but passing the MHC2 struct selects the
        // MicrosoftHardwareColorV2 query.
        fixed (WCS_DEVICE_MHC2_CAPABILITIES* pMch2Caps = &mch2Caps)
        {
            pMch2Caps->Size = (uint)sizeof(WCS_DEVICE_MHC2_CAPABILITIES);

            return TerraFX.Interop.Windows.Windows.ColorProfileGetDeviceCapabilities(
                scope,
                targetAdapterID,
                sourceID,
                WCS_DEVICE_CAPABILITIES_TYPE.MicrosoftHardwareColorV2,
                pMch2Caps);
        }
    }
}
