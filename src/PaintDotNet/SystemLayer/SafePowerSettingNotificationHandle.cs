/*
 * Wraps the HPOWERNOTIFY returned when registering for power-setting notifications, so releasing
 * the safe handle unregisters it. Zero and minus one count as invalid, and the result of the
 * unregister call tells the runtime whether release succeeded.
 */
using System.Security;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed class SafePowerSettingNotificationHandle
        : SafeHandleZeroOrMinusOneIsInvalid<HPOWERNOTIFY>
    {
        protected override bool ReleaseHandle()
        {
            BOOL result = Windows.UnregisterPowerSettingNotification(this.handle);
            return result;
        }

        public SafePowerSettingNotificationHandle()
            : base(ownsHandle: true)
        {
        }

        public SafePowerSettingNotificationHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafePowerSettingNotificationHandle(HPOWERNOTIFY handle, bool ownsHandle)
            : base(ownsHandle)
        {
            // Whether this value is later unregistered depends on ownsHandle.
            SetHandle(handle);
        }
    }
}
