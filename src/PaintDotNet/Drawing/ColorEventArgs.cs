/*
 * Event arguments carrying one ColorBgra value, fixed at construction and read-only to outside
 * code.
 */
using System;

namespace PaintDotNet.Drawing
{
    internal sealed class ColorEventArgs
        : EventArgs
    {
        public ColorBgra Color { get; private set; }

        public ColorEventArgs(ColorBgra color)
        {
            this.Color = color;
        }
    }
}
