using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Input
{
    /// <summary>
    /// Turns the Windows Forms mouse events of a control into pointer events on the sink, with the
    /// adapter as sender (which is what the multiplexer locks a drag to). Each point carries its
    /// screen position, its position in the sink's coordinates (through the sink's transform) and
    /// the buttons held down after the event. Click and double click go out as pointer clicks only:
    /// Windows Forms raises its own Click and DoubleClick for mouse input.
    /// </summary>
    internal sealed class MouseToPointerEventsAdapter
        : IWinFormsMouseEventSink
    {
        /// <summary>
        /// Windows gives the mouse pointer ID 1; the mouse is the only pointer this adapter reports.
        /// </summary>
        private const int MousePointerID = 1;

        private readonly IPointerEventSink sink;

        public bool IsEnabled { get; set; } = true;

        public MouseToPointerEventsAdapter(IPointerEventSink sink)
        {
            this.sink = Validate.IsNotNull(sink, nameof(sink));
        }

        public bool RelayMouseEnter(object sender, EventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            // The pooled args are valid only inside this block; the sink must not keep them after
            // it returns.
            using (var pea = GetEventArgs(Control.MousePosition, Control.MouseButtons))
            {
                this.sink.OnPointerEntered(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseDown(object sender, MouseEventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            using (var pea = GetEventArgs(GetScreenPoint(sender, e), Control.MouseButtons | e.Button))
            {
                this.sink.OnPointerPressed(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseMove(object sender, MouseEventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            using (var pea = GetEventArgs(GetScreenPoint(sender, e), e.Button))
            {
                this.sink.OnPointerMoved(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseUp(object sender, MouseEventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            // e.Button is the button that came up; the point carries the ones still held.
            using (var pea = GetEventArgs(GetScreenPoint(sender, e), Control.MouseButtons & ~e.Button))
            {
                this.sink.OnPointerReleased(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseClick(object sender, MouseEventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            using (var pea = GetEventArgs(GetScreenPoint(sender, e), Control.MouseButtons))
            {
                this.sink.OnPointerClicked(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            using (var pea = GetEventArgs(GetScreenPoint(sender, e), Control.MouseButtons))
            {
                this.sink.OnPointerDoubleClicked(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseWheel(object sender, MouseEventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            using (var pea = GetEventArgs(GetScreenPoint(sender, e), e.Button, PointerWheelDirection.Vertical, e.Delta))
            {
                this.sink.OnPointerWheelChanged(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseHWheel(object sender, MouseHWheelEventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            // Skips events already marked handled so a horizontal wheel step is not sent twice.
            if (e.Handled)
            {
                return false;
            }

            // Horizontal wheel events already carry screen coordinates.
            var screenPoint = new Point2Int32(e.ScreenX, e.ScreenY);
            using (var pea = GetEventArgs(screenPoint, e.Button, PointerWheelDirection.Horizontal, e.Delta))
            {
                this.sink.OnPointerWheelChanged(this, pea);
                return pea.Handled;
            }
        }

        public bool RelayMouseLeave(object sender, EventArgs e)
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            using (var pea = GetEventArgs(Control.MousePosition, Control.MouseButtons))
            {
                this.sink.OnPointerExited(this, pea);
                return pea.Handled;
            }
        }

        private PointerEventArgs GetEventArgs(Point2Double screenPoint, MouseButtons buttons)
        {
            return GetEventArgs(screenPoint, buttons, PointerWheelDirection.Vertical, 0);
        }

        private PointerEventArgs GetEventArgs(Point2Double screenPoint, MouseButtons buttons, PointerWheelDirection wheelDirection, int wheelDelta)
        {
            var point = new PointerPoint(screenPoint, this.sink.TransformScreenToLocal(screenPoint))
            {
                Buttons = PointerButtonsUtil.FromMouseButtons(buttons)
            };

            PointerModifierKeys modifierKeys = PointerModifierKeysUtil.FromModifierKeys(Control.ModifierKeys);
            return PointerEventArgs.Get(MousePointerID, PointerType.Mouse, point, modifierKeys, wheelDirection, wheelDelta);
        }

        /// <summary>
        /// The sender must be the Control that raised the event, since its client coordinates are
        /// turned into screen coordinates here.
        /// </summary>
        private static Point2Double GetScreenPoint(object sender, MouseEventArgs e)
        {
            return ((Control)sender).PointToScreen(e.Location);
        }
    }
}
