using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Input
{
    /// <summary>
    /// Joins the pointer events of several sources (the mouse adapter and the raw pointer adapter)
    /// into the one stream the sink sees. Enters and exits are counted over all sources, so the sink
    /// sees one enter on the first and one exit when the count drops back to zero. While a press is
    /// in progress the source that started it holds the stream: events from any other source are
    /// marked handled and dropped, until every button has come up again.
    /// </summary>
    internal sealed class PointerEventMultiplexer
        : IPointerEventSink
    {
        private readonly IPointerEventSink sink;
        private int enterCount;
        private object? senderLock;

        public PointerEventMultiplexer(IPointerEventSink sink)
        {
            this.sink = Validate.IsNotNull(sink, nameof(sink));
        }

        private bool IsLockedOut(object sender)
        {
            return this.senderLock is not null && sender != this.senderLock;
        }

        public Point2Double TransformScreenToLocal(Point2Double screenPoint)
        {
            return this.sink.TransformScreenToLocal(screenPoint);
        }

        public void OnPointerDeviceChanged(object sender, IInputEventArgs e)
        {
            this.sink.OnPointerDeviceChanged(this, e);
        }

        public void OnPointerEntered(object sender, IPointerPointEventArgs e)
        {
            int newEnterCount = ++this.enterCount;
            if (newEnterCount == 1)
            {
                this.sink.OnPointerEntered(this, e);
            }
            else
            {
                e.Handled = true;
            }
        }

        public void OnPointerPressed(object sender, IPointerInputEventArgs e)
        {
            if (IsLockedOut(sender))
            {
                e.Handled = true;
                return;
            }

            this.senderLock = sender;
            this.sink.OnPointerPressed(this, e);
        }

        public void OnPointerMoved(object sender, IPointerInputEventArgs e)
        {
            if (IsLockedOut(sender))
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerMoved(this, e);
        }

        public void OnPointerClicked(object sender, IPointerPointEventArgs e)
        {
            if (IsLockedOut(sender))
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerClicked(this, e);
        }

        public void OnClick(object sender, EventArgs e)
        {
            if (IsLockedOut(sender))
            {
                return;
            }

            this.sink.OnClick(this, e);
        }

        public void OnPointerDoubleClicked(object sender, IPointerPointEventArgs e)
        {
            if (IsLockedOut(sender))
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerDoubleClicked(this, e);
        }

        public void OnDoubleClick(object sender, EventArgs e)
        {
            if (IsLockedOut(sender))
            {
                return;
            }

            this.sink.OnDoubleClick(this, e);
        }

        public void OnPointerReleased(object sender, IPointerInputEventArgs e)
        {
            // A release from a source that did not start the press (or with no press in
            // progress) is dropped.
            if (sender != this.senderLock)
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerReleased(this, e);

            // The point carries the buttons still held after this release; the lock is let go
            // only once none is.
            if (e.Point.Buttons == PointerButtons.None)
            {
                this.senderLock = null;
            }
        }

        public void OnPointerWheelChanged(object sender, IPointerWheelEventArgs e)
        {
            if (IsLockedOut(sender))
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerWheelChanged(this, e);
        }

        public void OnPointerExited(object sender, IPointerPointEventArgs e)
        {
            int newEnterCount = --this.enterCount;
            if (newEnterCount == 0)
            {
                this.sink.OnPointerExited(this, e);
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
