/*
 * Event arguments for a horizontal mouse wheel step, holding button state, screen position, wheel
 * delta and a settable Handled flag in the base's five value slots.
 */
using System.Windows.Forms;

namespace PaintDotNet.Input
{
    internal sealed class MouseHWheelEventArgs
        : PooledEventArgs<MouseHWheelEventArgs, MouseButtons, int, int, int, bool>
    {
        /// <summary>
        /// The arguments map in order to Value1 through Value5, which the properties below read
        /// back.
        /// </summary>
        public static MouseHWheelEventArgs Get(MouseButtons button, int screenX, int screenY, int delta, bool handled) => PooledEventArgs<MouseHWheelEventArgs, MouseButtons, int, int, int, bool>.Get(button, screenX, screenY, delta, handled);

        public MouseButtons Button => this.Value1;

        public int ScreenX => this.Value2;

        public int ScreenY => this.Value3;

        public int Delta => this.Value4;

        public bool Handled { get => this.Value5; set => this.Value5 = value; }
    }
}
