/*
 * Converts Windows Forms mouse-button flags and key codes into this UI layer's PointerButton and
 * Key values. Buttons are mapped flag by flag. Keys go through a fixed table of arrow keys,
 * modifiers, Enter and Escape, and every other code returns Key.None.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Windows.Forms;
using PointF = System.Drawing.PointF;

namespace PaintDotNet.UI.Input
{
    internal static class WinFormsInputHelpers
    {
        /// <summary>
        /// Lazy iterator yielding one PointerButton per set flag, in a fixed order; Left | Middle
        /// gives Left then Middle, and None gives an empty sequence.
        /// </summary>
        public static IEnumerable<PointerButton> FromWinFormsMouseButtons(MouseButtons buttons)
        {
            if ((buttons & MouseButtons.Left) != 0)
            {
                yield return PointerButton.Left;
            }

            if ((buttons & MouseButtons.Right) != 0)
            {
                yield return PointerButton.Right;
            }

            if ((buttons & MouseButtons.Middle) != 0)
            {
                yield return PointerButton.Middle;
            }

            if ((buttons & MouseButtons.XButton1) != 0)
            {
                yield return PointerButton.XButton1;
            }

            if ((buttons & MouseButtons.XButton2) != 0)
            {
                yield return PointerButton.XButton2;
            }
        }

        public static Key FromWinFormsKey(System.Windows.Forms.Keys keyCode)
        {
            // The generic Shift, Control and Menu codes map to the left-side keys. Unlisted codes
            // yield Key.None, which the keyboard device skips.
            return keyCode switch
            {
                System.Windows.Forms.Keys.Left => Key.Left,
                System.Windows.Forms.Keys.Up => Key.Up,
                System.Windows.Forms.Keys.Right => Key.Right,
                System.Windows.Forms.Keys.Down => Key.Down,
                System.Windows.Forms.Keys.ShiftKey => Key.LeftShift,
                System.Windows.Forms.Keys.ControlKey => Key.LeftCtrl,
                System.Windows.Forms.Keys.Menu => Key.LeftAlt,
                System.Windows.Forms.Keys.Enter => Key.Enter,
                System.Windows.Forms.Keys.Escape => Key.Escape,
                _ => Key.None,
            };
        }
    }
}
