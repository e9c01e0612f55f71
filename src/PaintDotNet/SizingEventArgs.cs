using System;
using System.Drawing;

namespace PaintDotNet
{
    /// <summary>
    /// A window being resized (WM_SIZING): the edge that is dragged (a WMSZ_ value) and the
    /// rectangle the window is sized to, in screen coordinates, which a handler may change.
    /// </summary>
    public sealed class SizingEventArgs
        : EventArgs
    {
        public int Edge { get; }

        public Rectangle Rectangle { get; set; }

        public SizingEventArgs(int edge, Rectangle rectangle)
        {
            this.Edge = edge;
            this.Rectangle = rectangle;
        }
    }

    public delegate void SizingEventHandler(object sender, SizingEventArgs e);
}
