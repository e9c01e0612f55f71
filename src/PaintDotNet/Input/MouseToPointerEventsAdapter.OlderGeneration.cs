/*
 * Translates WinForms mouse callbacks into pointer events and passes them to one
 * IPointerEventSink. Each Relay method returns false at once while IsEnabled is off; otherwise it
 * takes pooled event arguments, calls the matching sink method, and returns whatever the sink set
 * in Handled, with the using block disposing the arguments afterwards. Client coordinates become
 * screen coordinates through the sending control, so points reaching the sink are in screen space.
 * PointerInputProcessor switches IsEnabled off while a hooked window message is processed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Input
{
    internal sealed class MouseToPointerEventsAdapter
        : IWinFormsMouseEventSink
    {
        private readonly IPointerEventSink sink;

        /// <summary>
        /// Cleared temporarily by PointerInputProcessor.RelayWndProc; while false, every Relay
        /// method returns false without reaching the sink.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        public MouseToPointerEventsAdapter(IPointerEventSink sink)
        {
            this.sink = Validate.IsNotNull(sink, nameof(sink));
        }

        public bool RelayMouseEnter(
            object sender,
            EventArgs e)
        {
            if (!IsEnabled)
            {
                return false;
            }

            // Enter carries no position or buttons, only the Handled flag the sink may set.
            using (var ieea = InputEventArgs.Get())
            {
                sink.OnPointerEnter(this, ieea);

                bool result = ieea.Handled;
                return result;
            }
        }

        public bool RelayMouseDown(
            object sender,
            MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return false;
            }

            // The arguments are disposed when the method returns, so a sink should copy anything
            // it needs rather than keep the object.
            using (var pea = PointerEventArgs.Get(
                PointerInputType.Mouse,
                PointerButtonsUtilCore.FromMouseButtons(e.Button),
                GetScreenPoint(sender, e.X, e.Y)))
            {
                sink.OnPointerDown(this, pea);
                bool result = pea.Handled;
                return result;
            }
        }

        public bool RelayMouseMove(
                object sender,
                MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return false;
            }

            var p = GetScreenPoint(sender, e.X, e.Y);
            using (var pea = PointerEventArgs.Get(
                PointerInputType.Mouse,
                PointerButtonsUtilCore.FromMouseButtons(e.Button),
                p))
            {
                sink.OnPointerMove(this, pea);
                bool result = pea.Handled;
                return result;
            }
        }

        public bool RelayMouseUp(
            object sender,
            MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return false;
            }

            using (var pea = PointerEventArgs.Get(
                PointerInputType.Mouse,
                PointerButtonsUtilCore.FromMouseButtons(e.Button),
                GetScreenPoint(sender, e.X, e.Y)))
            {
                sink.OnPointerUp(this, pea);
                bool result = pea.Handled;
                return result;
            }
        }

        public bool RelayMouseWheel(
            object sender,
            MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return false;
            }

            // Standard wheel messages are treated as vertical, with e.Delta passed through
            // unchanged.
            using (var pea = PointerEventArgs.Get(
                PointerInputType.Mouse,
                PointerButtonsUtilCore.FromMouseButtons(e.Button),
                GetScreenPoint(sender, e.X, e.Y),
                PointerWheelDirection.Vertical,
                e.Delta))
            {
                sink.OnPointerWheel(this, pea);
                bool result = pea.Handled;
                return result;
            }
        }

        public bool RelayMouseHWheel(
            object sender,
            MouseHWheelEventArgs e)
        {
            if (!IsEnabled)
            {
                return false;
            }

            // A horizontal wheel event already marked handled is not relayed again.
            if (e.Handled)
            {
                return false;
            }

            // Horizontal wheel arguments already hold screen coordinates, so no PointToScreen
            // conversion is done here.
            var ep = new Point2Int32(e.ScreenX, e.ScreenY);
            using (var pea = PointerEventArgs.Get(
                PointerInputType.Mouse,
                PointerButtonsUtilCore.FromMouseButtons(e.Button),
                ep,
                PointerWheelDirection.Horizontal,
                e.Delta))
            {
                sink.OnPointerWheel(this, pea);
                bool result = pea.Handled;
                return result;
            }
        }

        public bool RelayMouseLeave(
            object sender,
            EventArgs e)
        {
            if (!IsEnabled)
            {
                return false;
            }

            using (var ieea = InputEventArgs.Get())
            {
                sink.OnPointerLeave(this, ieea);
                bool result = ieea.Handled;
                return result;
            }
        }

        /// <summary>
        /// The sender must be a Control; any other object makes the cast throw
        /// InvalidCastException. Example: client point (10, 20) on a control whose client origin is
        /// at screen (100, 200) yields (110, 220).
        /// </summary>
        private Point2Int32 GetScreenPoint(object sender, int clientX, int clientY)
        {
            var sp = ((Control)sender).PointToScreen(new Point(clientX, clientY));
            return (Point2Int32)sp;
        }
    }
}
