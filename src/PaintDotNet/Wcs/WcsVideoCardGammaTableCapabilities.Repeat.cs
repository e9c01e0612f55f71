/*
 * Read-only wrapper over the native WCS_DEVICE_VCGT_CAPABILITIES struct that reports, as a bool,
 * whether video card gamma tables are supported.
 */
using TerraFX.Interop.Windows;
using PaintDotNet;

namespace PaintDotNet.Wcs;

internal readonly struct WcsVideoCardGammaTableCapabilities
{
    private readonly WCS_DEVICE_VCGT_CAPABILITIES value;

    public WcsVideoCardGammaTableCapabilities(
        in WCS_DEVICE_VCGT_CAPABILITIES value)
    {
        this.value = value;
    }

    public bool SupportsVcgt => (bool)this.value.SupportsVcgt;
}
