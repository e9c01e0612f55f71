using System;
using System.Drawing;

namespace PaintDotNet
{
    /// <summary>
    /// A window being moved (WM_MOVING): the rectangle it is dragged to, in screen coordinates,
    /// which a handler may change to keep the window elsewhere.
    /// </summary>
    public sealed class MovingEventArgs
        : EventArgs
    {
        public Rectangle Rectangle { get; set; }

        public MovingEventArgs(Rectangle rectangle)
        {
            this.Rectangle = rectangle;
        }
    }

    public delegate void MovingEventHandler(object sender, MovingEventArgs e);
}
