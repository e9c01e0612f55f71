/*
 * Read-only wrapper over the native WCS_DEVICE_MHC2_CAPABILITIES struct that exposes MHC2 support
 * and the regamma lookup table entry count as an int.
 */
using TerraFX.Interop.Windows;
using PaintDotNet;
namespace PaintDotNet.Wcs;

internal readonly struct WcsMicrosoftHardwareColorV2Capabilities
{
    private readonly WCS_DEVICE_MHC2_CAPABILITIES value;

    public WcsMicrosoftHardwareColorV2Capabilities(
        in WCS_DEVICE_MHC2_CAPABILITIES value)
    {
        this.value = value;
    }

    public bool SupportsMhc2 => this.value.SupportsMhc2;

    public int RegammaLutEntryCount =>
        (int)this.value.RegammaLutEntryCount;
}
