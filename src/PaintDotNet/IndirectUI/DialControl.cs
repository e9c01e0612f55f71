using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A tracking control that draws the largest circle that fits in it and on it what
    /// PaintDial adds, with the same pen.
    /// </summary>
    internal abstract class DialControl
        : TrackingControl
    {
        protected abstract void PaintDial(Graphics g, Pen pen, PointF center, int diameter);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            int diameter = Math.Min(this.ClientSize.Width, this.ClientSize.Height) - 2;
            if (diameter <= 0)
            {
                return;
            }

            var circle = new Rectangle(1, 1, diameter, diameter);
            PointF center = new PointF(circle.Left + (diameter / 2.0f), circle.Top + (diameter / 2.0f));

            using var pen = new Pen(this.Enabled ? this.ForeColor : SystemColors.GrayText);
            g.DrawEllipse(pen, circle);
            PaintDial(g, pen, center, diameter);
        }
    }
}
