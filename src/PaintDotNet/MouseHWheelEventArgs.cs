/*
 * Carries the button, screen position, wheel delta and handled flag of a horizontal mouse-wheel
 * event. Instances come from the generic PooledEventArgs base's Get, and each property reads or
 * writes one of the base's positional value slots.
 */
using System.Windows.Forms;
using PaintDotNet.Collections;

namespace PaintDotNet
{
    internal sealed class MouseHWheelEventArgs
        : PooledEventArgs<
            MouseHWheelEventArgs,
            MouseButtons,
            int, // screen x
            int, // screen y
            int, //delta
            bool // handled
        >
    {
        public static MouseHWheelEventArgs Get(
            MouseButtons button,
            int screenX,
            int screenY,
            int delta,
            bool handled)
        {
            return PooledEventArgs<MouseHWheelEventArgs, MouseButtons, int, int, int, bool>.Get(button, screenX, screenY, delta, handled);
        }

        public MouseButtons Button => Value1;

        public int ScreenX => Value2;

        public int ScreenY => Value3;

        public int Delta => Value4;

        /// <summary>
        /// Handled is the only settable property, so a receiver can mark the event as consumed on
        /// the instance it was given.
        /// </summary>
        public bool Handled
        {
            get => Value5;
            set => Value5 = value;
        }
    }
}
