/*
 * Wraps a power setting notification registration so that disposing or finalizing an owning
 * wrapper unregisters it; the last constructor adopts a registration obtained elsewhere.
 */
using Microsoft.Win32.SafeHandles;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal sealed class SafePowerSettingNotificationHandle
    : SafeHandleZeroOrMinusOneIsInvalid<HPOWERNOTIFY>
{
    protected override bool ReleaseHandle()
    {
        // Releasing the registration stops power setting notifications; the result reports whether
        // it succeeded.
        return UnregisterPowerSettingNotification(this.handle);
    }

    public SafePowerSettingNotificationHandle()
        : base(true)
    {
    }

    public SafePowerSettingNotificationHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    /// <summary>
    /// With ownsHandle false, the registration stays in place when this wrapper is released.
    /// </summary>
    public SafePowerSettingNotificationHandle(HPOWERNOTIFY handle, bool ownsHandle)
        : base(ownsHandle)
    {
        this.SetHandle(handle);
    }
}
