/*
 * Reads keyboard and mouse button state through Win32 calls, and converts native mouse key-state
 * flags into WinForms MouseButtons.
 */
using System.Windows.Forms;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet
{
    internal static class InputHelpers
    {
        private const int VK_LBUTTON = 0x01;
        private const int VK_RBUTTON = 0x02;
        private const int VK_MBUTTON = 0x04;
        private const int VK_XBUTTON1 = 0x05;
        private const int VK_XBUTTON2 = 0x06;
        private const int VK_LCONTROL = 0xA2;
        private const int VK_RMENU = 0xA5;

        private const int SM_SWAPBUTTON = 23;

        private const int MK_LBUTTON = 0x0001;
        private const int MK_RBUTTON = 0x0002;
        private const int MK_MBUTTON = 0x0010;
        private const int MK_XBUTTON1 = 0x0020;
        private const int MK_XBUTTON2 = 0x0040;

        /// <summary>
        /// Windows reports AltGr as left Ctrl and right Alt held together, so both are tested
        /// through GetKeyState, the state tied to the current message.
        /// </summary>
        public static bool IsAltGrKeyDown
        {
            get
            {
                bool leftControlDown = IsVKeyDown(VK_LCONTROL);
                bool rightAltDown = IsVKeyDown(VK_RMENU);

                return leftControlDown && rightAltDown;
            }
        }

        private static bool IsVKeyDown(int nVirtKey)
        {
            short keyState = GetKeyState(nVirtKey);
            return IsVKeyStateDown(keyState);
        }

        /// <summary>
        /// Reads button state at the moment of the call. GetAsyncKeyState reports physical buttons,
        /// so left and right are swapped when the system has swapped the mouse buttons, giving
        /// logical buttons.
        /// </summary>
        public static MouseButtons AsyncMouseButtons
        {
            get
            {
                short vLeft = GetAsyncKeyState(VK_LBUTTON);
                short vRight = GetAsyncKeyState(VK_RBUTTON);

                bool mouseButtonsSwapped = GetSystemMetrics(SM_SWAPBUTTON) != 0;
                if (mouseButtonsSwapped)
                {
                    ObjectUtil.Swap(ref vLeft, ref vRight);
                }

                short vMiddle = GetAsyncKeyState(VK_MBUTTON);
                short vX1 = GetAsyncKeyState(VK_XBUTTON1);
                short vX2 = GetAsyncKeyState(VK_XBUTTON2);

                MouseButtons mb =
                    (IsVKeyStateDown(vLeft) ? MouseButtons.Left : 0) |
                    (IsVKeyStateDown(vRight) ? MouseButtons.Right : 0) |
                    (IsVKeyStateDown(vMiddle) ? MouseButtons.Middle : 0) |
                    (IsVKeyStateDown(vX1) ? MouseButtons.XButton1 : 0) |
                    (IsVKeyStateDown(vX2) ? MouseButtons.XButton2 : 0);

                return mb;
            }
        }

        /// <summary>
        /// Only the high bit (0x8000) is tested, which is set while the key or button is down; the
        /// other bits are ignored.
        /// </summary>
        private static bool IsVKeyStateDown(short asyncKeyState)
        {
            return ((ushort)asyncKeyState & 0x8000) != 0;
        }

        /// <summary>
        /// Takes the MK_ flags from a mouse message; the Shift and Control flags are ignored.
        /// Example: 0x0011 gives Left | Middle.
        /// </summary>
        public static MouseButtons ConvertNativeKeyStateToMouseButtons(int fwKeys)
        {
            MouseButtons ret = 0;

            if ((fwKeys & MK_LBUTTON) != 0)
            {
                ret |= MouseButtons.Left;
            }

            if ((fwKeys & MK_RBUTTON) != 0)
            {
                ret |= MouseButtons.Right;
            }

            if ((fwKeys & MK_MBUTTON) != 0)
            {
                ret |= MouseButtons.Middle;
            }

            if ((fwKeys & MK_XBUTTON1) != 0)
            {
                ret |= MouseButtons.XButton1;
            }

            if ((fwKeys & MK_XBUTTON2) != 0)
            {
                ret |= MouseButtons.XButton2;
            }

            return ret;
        }
    }
}
