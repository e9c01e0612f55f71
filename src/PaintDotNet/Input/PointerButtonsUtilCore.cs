/*
 * Converts a WinForms MouseButtons value to PointerButtons by testing each of the five mouse
 * button flags separately and OR-ing in the matching pointer flag. Example: Left | XButton1
 * becomes PointerButtons.Left | PointerButtons.XButton1, while None gives PointerButtons.None and
 * any other bits are ignored.
 */
using System.Windows.Forms;

namespace PaintDotNet.Input
{
    internal static class PointerButtonsUtilCore
    {
        public static PointerButtons FromMouseButtons(MouseButtons buttons)
        {
            return
                (((buttons & MouseButtons.Left) == MouseButtons.Left) ? PointerButtons.Left : PointerButtons.None) |
                (((buttons & MouseButtons.Right) == MouseButtons.Right) ? PointerButtons.Right : PointerButtons.None) |
                (((buttons & MouseButtons.Middle) == MouseButtons.Middle) ? PointerButtons.Middle : PointerButtons.None) |
                (((buttons & MouseButtons.XButton1) == MouseButtons.XButton1) ? PointerButtons.XButton1 : PointerButtons.None) |
                (((buttons & MouseButtons.XButton2) == MouseButtons.XButton2) ? PointerButtons.XButton2 : PointerButtons.None);
        }
    }
}
