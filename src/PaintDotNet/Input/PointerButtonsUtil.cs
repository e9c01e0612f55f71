using System.Windows.Forms;

namespace PaintDotNet.Input
{
    internal static class PointerButtonsUtil
    {
        /// <summary>
        /// The mask 496 keeps bits 4 through 8 (16 + 32 + 64 + 128 + 256); every other flag is dropped.
        /// </summary>
        public static PointerButtons FromRawPointerFlags(RawPointerFlags flags) => (PointerButtons)((uint)flags & 496);

        /// <summary>
        /// The mask 496 keeps bits 4 through 8 (16 + 32 + 64 + 128 + 256), the same as the
        /// raw pointer flags mask.
        /// </summary>
        public static PointerButtons FromRawPointerMessageFlags(RawPointerMessageFlags flags) => (PointerButtons)((uint)flags & 496);

        /// <summary>
        /// Each button is tested separately because the toolkit's mouse button values do not share
        /// bit positions with pointer buttons.
        /// </summary>
        public static PointerButtons FromMouseButtons(MouseButtons buttons)
        {
            return
                ((buttons & MouseButtons.Left) == MouseButtons.Left ? PointerButtons.Left : PointerButtons.None) |
                ((buttons & MouseButtons.Right) == MouseButtons.Right ? PointerButtons.Right : PointerButtons.None) |
                ((buttons & MouseButtons.Middle) == MouseButtons.Middle ? PointerButtons.Middle : PointerButtons.None) |
                ((buttons & MouseButtons.XButton1) == MouseButtons.XButton1 ? PointerButtons.XButton1 : PointerButtons.None) |
                ((buttons & MouseButtons.XButton2) == MouseButtons.XButton2 ? PointerButtons.XButton2 : PointerButtons.None)
                ;
        }
    }
}
