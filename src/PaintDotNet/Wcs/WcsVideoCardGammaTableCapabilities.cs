/*
 * Read-only view of a display's video card gamma table capabilities, exposing only whether a VCGT
 * is supported.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Wcs;

internal readonly struct WcsVideoCardGammaTableCapabilities
{
    private readonly TerraFX.Interop.Windows.WCS_DEVICE_VCGT_CAPABILITIES value;

    public WcsVideoCardGammaTableCapabilities(in TerraFX.Interop.Windows.WCS_DEVICE_VCGT_CAPABILITIES value)
    {
        this.value = value;
    }

    public bool SupportsVcgt => value.SupportsVcgt;
}
