/*
 * GDI+ counterpart that paints a background with a Graphics object inside a clip rectangle.
 */
using System.Drawing;

namespace PaintDotNet.Controls
{
    internal interface IPaintBackgroundGdip
    {
        void PaintBackground(Graphics g, Rectangle clipRect);
    }
}
