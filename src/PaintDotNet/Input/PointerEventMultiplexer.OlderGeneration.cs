/*
 * Merges pointer events from several sources into one downstream sink, forwarding them with itself
 * as sender. Enter and leave are counted, so only the first enter and the leave that brings the
 * count back to zero are passed on. The first source to press a button becomes the sender lock.
 * Down, move, click and wheel events from any other source are then marked Handled and dropped.
 * The lock is released only when up events from the locking source have cleared every button it
 * pressed.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.SystemLayer.Input;

namespace PaintDotNet.Input
{
    internal sealed class PointerEventMultiplexer
        : IPointerEventSink
    {
        private readonly IPointerEventSink sink;
        /// <summary>
        /// Number of sources currently inside; nested enters and leaves are absorbed and reported
        /// as handled.
        /// </summary>
        private int enterCount;
        private object? senderLock;

        public PointerEventMultiplexer(IPointerEventSink sink)
        {
            this.sink = Validate.IsNotNull(sink, nameof(sink));
        }

        public void OnPointerEnter(
            object sender,
            IInputEventArgs e)
        {
            var newEnterCount = ++this.enterCount;
            if (newEnterCount == 1)
            {
                this.sink.OnPointerEnter(this, e);
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Union of buttons pressed through the locking sender. Example: A presses Left then Right,
        /// giving Left | Right; A releasing Left leaves Right and keeps the lock; releasing Right
        /// leaves None and frees the lock.
        /// </summary>
        private PointerButtons senderLockButtons;

        public void OnPointerDown(
            object sender,
            IPointerEventArgs e)
        {
            if (this.senderLock is not null && sender != this.senderLock)
            {
                e.Handled = true;
                return;
            }

            this.senderLock = sender;
            this.senderLockButtons |= e.Buttons;
            this.sink.OnPointerDown(this, e);
        }

        public void OnPointerMove(
            object sender,
            IPointerMoveEventArgs e)
        {
            if (this.senderLock is not null && sender != this.senderLock)
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerMove(this, e);
        }

        public void OnPointerClick(
            object sender,
            IPointerEventArgs e)
        {
            if (this.senderLock is not null && sender != this.senderLock)
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerClick(this, e);
        }

        public void OnPointerUp(
            object sender,
            IPointerEventArgs e)
        {
            // Unlike the other handlers this requires the lock to match, so an up with no lock
            // held is dropped, because a non-null sender never equals a null lock.
            if (sender != this.senderLock)
            {
                e.Handled = true;
                return;
            }

            // The sink sees the up before the button is removed from the lock.
            this.sink.OnPointerUp(this, e);
            this.senderLockButtons &= ~e.Buttons;

            if (this.senderLockButtons == PointerButtons.None)
            { 
                this.senderLock = null;
            }
        }

        public void OnPointerWheel(
            object sender,
            IPointerWheelEventArgs e)
        {
            if (this.senderLock is not null && sender != this.senderLock)
            {
                e.Handled = true;
                return;
            }

            this.sink.OnPointerWheel(this, e);
        }

        public void OnPointerLeave(
            object sender,
            IInputEventArgs e)
        {
            var newEnterCount = --this.enterCount;
            if (newEnterCount == 0)
            {
                this.sink.OnPointerLeave(this, e);
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
