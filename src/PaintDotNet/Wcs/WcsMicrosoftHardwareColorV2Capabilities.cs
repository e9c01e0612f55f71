/*
 * Read-only view of a display's MHC2 capabilities; RegammaLutEntryCount is cast unchecked, so a
 * count above int.MaxValue reads as negative.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Wcs;

internal readonly struct WcsMicrosoftHardwareColorV2Capabilities
{
    private readonly TerraFX.Interop.Windows.WCS_DEVICE_MHC2_CAPABILITIES value;

    public WcsMicrosoftHardwareColorV2Capabilities(in TerraFX.Interop.Windows.WCS_DEVICE_MHC2_CAPABILITIES value)
    {
        this.value = value;
    }

    public bool SupportsMhc2 => value.SupportsMhc2;

    public int RegammaLutEntryCount => unchecked((int)value.RegammaLutEntryCount);
}
