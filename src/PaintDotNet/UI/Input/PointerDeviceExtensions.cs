/*
 * Reports whether any pointer button is down by querying the device's state for every
 * PointerButton value and returning at the first one that isn't None.
 */
using PaintDotNet.UI.Input;

namespace PaintDotNet.UI.Input
{
    internal static class PointerDeviceExtensions
    {
        public static bool AnyButtonsPressed(this PointerDevice pointerDevice)
        {
            foreach (PointerButton pointerButton in EnumUtil.GetValues<PointerButton>()) {
                if (pointerDevice.GetButtonState(pointerButton) != PaintDotNet.Input.PointerButtonState.None) {
                    return true;
                }
            }

            return false;
        }
    }
}
