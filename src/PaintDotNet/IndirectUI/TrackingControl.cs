/*
 * Turns a left-button press, and every mouse move until any button is released, into TrackTo calls
 * with the mouse position in client coordinates.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A control that the left mouse button drags in: pressing and each move while it is
    /// held go to TrackTo.
    /// </summary>
    internal abstract class TrackingControl
        : Control
    {
        /// <summary>
        /// Set only by a left press; cleared by the release of any button, including the right one.
        /// </summary>
        private bool tracking;

        protected TrackingControl()
        {
            // The control paints itself, double-buffered, and repaints whole on every resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        protected abstract void TrackTo(Point pt);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                this.tracking = true;
                TrackTo(e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.tracking)
            {
                TrackTo(e.Location);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.tracking = false;
        }
    }
}
