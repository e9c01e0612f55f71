using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PaintDotNet.Input
{
    /// <summary>
    /// Turns raw pointer input into pointer events on the sink, with the adapter as sender, tracking
    /// one active primary pointer at a time. Pen input is dropped by every handler. A new pointer
    /// gets an enter before its first press or move; a pointer that leaves, loses capture or is
    /// replaced by another gets a release for each button it still holds, then an exit. Raw pointer
    /// messages that are handled never reach Windows Forms, so this adapter raises the click and
    /// double click (of the left button) itself.
    /// </summary>
    internal sealed class RawPointerToPointerEventsAdapter
        : IRawPointerEventSink
    {
        private readonly IPointerEventSink sink;

        /// <summary>
        /// Null while no pointer is tracked. The ID and type are set and cleared together.
        /// </summary>
        private int? activePointerID;
        private PointerType? activePointerType;

        /// <summary>
        /// The buttons the sink has seen go down and not yet up.
        /// </summary>
        private PointerButtons activePointerButtons;

        /// <summary>
        /// The time (in milliseconds) and screen point of the last left-button click, for telling a
        /// double click; null after a double click, so a third click starts over.
        /// </summary>
        private uint? lastClickTimestamp;
        private Point2Int32 lastClickScreenPoint;

        public RawPointerToPointerEventsAdapter(IPointerEventSink sink)
        {
            this.sink = Validate.IsNotNull(sink, nameof(sink));
        }

        private static bool ShouldProcessEvent(IRawPointerEventArgs e)
        {
            return e.PointerType != PointerType.Pen;
        }

        void IRawPointerEventSink.OnRawPointerDeviceChange(IInputEventArgs e)
        {
            this.sink.OnPointerDeviceChanged(this, e);
        }

        void IRawPointerEventSink.OnRawPointerActivate(IRawPointerActivateEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Result = PointerActivateResult.Activate;
            e.Handled = true;
        }

        void IRawPointerEventSink.OnRawPointerCaptureChanged(IRawPointerCaptureChangedEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            if (this.activePointerID.HasValue && e.PointerID == this.activePointerID.Value)
            {
                // Losing capture ends the interaction.
                e.Handled |= EndActivePointer(e.PointerInfo);
            }
        }

        void IRawPointerEventSink.OnRawPointerEnter(IRawPointerInfoEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            // The enter is sent with the pointer's first press or move, once it is known to be
            // the primary pointer.
            e.Handled = true;
        }

        void IRawPointerEventSink.OnRawPointerDown(IRawPointerInputEventArgs e)
        {
            OnRawPointerInput(e);
        }

        void IRawPointerEventSink.OnRawPointerUpdate(IRawPointerInputEventArgs e)
        {
            OnRawPointerInput(e);
        }

        void IRawPointerEventSink.OnRawPointerUp(IRawPointerInputEventArgs e)
        {
            OnRawPointerInput(e);
        }

        private void OnRawPointerInput(IRawPointerInputEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            // Only the primary pointer is followed.
            if ((e.PointerInfo.PointerFlags & RawPointerFlags.Primary) == 0)
            {
                return;
            }

            // A different pointer than before: release the old one's buttons and send its exit
            // first.
            if (this.activePointerID.HasValue && e.PointerID != this.activePointerID.Value)
            {
                e.Handled |= EndActivePointer(e.PointerInfo);
            }

            if (!this.activePointerID.HasValue)
            {
                this.activePointerID = e.PointerID;
                this.activePointerType = e.PointerType;
                e.Handled |= SendPointerEntered(e.PointerInfo, this.activePointerButtons);
            }

            // Consecutive samples without a button change reach the sink as one move carrying
            // every point; a button change first sends the moves before it, so the sink sees the
            // pointer reach that spot first.
            using var movePoints = PooledNativeList<PointerPoint>.Get(e.PointerInfoHistory.Count);
            PointerModifierKeys moveModifierKeys = PointerModifierKeys.None;

            // The history has the newest sample first; it is walked backward so events go out in
            // time order.
            IReadOnlyList<RawPointerInfo> history = e.PointerInfoHistory;
            for (int i = history.Count - 1; i >= 0; --i)
            {
                RawPointerInfo rpi = history[i];
                PointerButtons buttons = PointerButtonsUtil.FromRawPointerFlags(rpi.PointerFlags);
                PointerPoint point = GetPoint(rpi.PixelLocation, buttons);

                if (rpi.ButtonChangeType == PointerButtonChangeType.None)
                {
                    movePoints.Add(point);
                    moveModifierKeys = rpi.PointerModifierKeys;
                }
                else
                {
                    e.Handled |= FlushPointerMoved(e.PointerID, e.PointerType, movePoints, moveModifierKeys);

                    PointerButtons changedButton = rpi.ButtonChangeType.GetChangedButton();
                    switch (rpi.ButtonChangeType.TryGetNewButtonState())
                    {
                        case PointerButtonState.Pressed:
                            buttons |= changedButton;
                            point.Buttons = buttons;
                            e.Handled |= SendPointerPressed(e.PointerID, e.PointerType, point, rpi.PointerModifierKeys);
                            break;

                        case PointerButtonState.Released:
                            buttons &= ~changedButton;
                            point.Buttons = buttons;

                            // Only the left button clicks, and the click goes out before its
                            // release.
                            if (changedButton == PointerButtons.Left)
                            {
                                e.Handled |= SendPointerClickedOrDoubleClicked(e.PointerID, e.PointerType, point, rpi);
                            }

                            e.Handled |= SendPointerReleased(e.PointerID, e.PointerType, point, rpi.PointerModifierKeys);
                            break;
                    }
                }

                this.activePointerButtons = buttons;
            }

            e.Handled |= FlushPointerMoved(e.PointerID, e.PointerType, movePoints, moveModifierKeys);
        }

        void IRawPointerEventSink.OnRawPointerWheel(IRawPointerWheelEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            // A wheel from an untracked or different pointer is consumed and dropped; it does not
            // start tracking.
            if (!this.activePointerID.HasValue || e.PointerID != this.activePointerID.Value)
            {
                return;
            }

            RawPointerInfo rpi = e.PointerInfo;
            PointerPoint point = GetPoint(rpi.PixelLocation, this.activePointerButtons);
            using var pea = PointerEventArgs.Get(e.PointerID, e.PointerType, point, rpi.PointerModifierKeys, e.WheelDirection, e.WheelDelta);
            this.sink.OnPointerWheelChanged(this, pea);
            e.Handled |= pea.Handled;
        }

        void IRawPointerEventSink.OnRawPointerLeave(IRawPointerInfoEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            if (this.activePointerID.HasValue && e.PointerID == this.activePointerID.Value)
            {
                e.Handled |= EndActivePointer(e.PointerInfo);
            }
        }

        /// <summary>
        /// Sends a release for each button the tracked pointer still holds, then its exit, and
        /// forgets the pointer.
        /// </summary>
        private bool EndActivePointer(RawPointerInfo rpi)
        {
            bool handled = false;
            int pointerID = this.activePointerID!.Value;
            PointerType pointerType = this.activePointerType!.Value;
            PointerButtons buttons = this.activePointerButtons;

            foreach (PointerButtons button in this.activePointerButtons.Enumerate())
            {
                buttons &= ~button;
                handled |= SendPointerReleased(pointerID, pointerType, GetPoint(rpi.PixelLocation, buttons), rpi.PointerModifierKeys);
            }

            this.activePointerButtons = PointerButtons.None;

            using (var pea = PointerEventArgs.Get(pointerID, pointerType, GetPoint(rpi.PixelLocation, PointerButtons.None), rpi.PointerModifierKeys))
            {
                this.sink.OnPointerExited(this, pea);
                handled |= pea.Handled;
            }

            this.activePointerID = null;
            this.activePointerType = null;
            this.lastClickTimestamp = null;
            return handled;
        }

        private PointerPoint GetPoint(Point2Int32 screenPoint, PointerButtons buttons)
        {
            return new PointerPoint(screenPoint, this.sink.TransformScreenToLocal(screenPoint))
            {
                Buttons = buttons
            };
        }

        private bool SendPointerEntered(RawPointerInfo rpi, PointerButtons buttons)
        {
            using var pea = PointerEventArgs.Get(rpi.PointerID, rpi.PointerType, GetPoint(rpi.PixelLocation, buttons), rpi.PointerModifierKeys);
            this.sink.OnPointerEntered(this, pea);
            return pea.Handled;
        }

        private bool FlushPointerMoved(int pointerID, PointerType pointerType, PooledNativeList<PointerPoint> movePoints, PointerModifierKeys modifierKeys)
        {
            if (movePoints.Count == 0)
            {
                return false;
            }

            bool handled;
            using (var pea = PointerEventArgs.Get(pointerID, pointerType, movePoints, modifierKeys))
            {
                this.sink.OnPointerMoved(this, pea);
                handled = pea.Handled;
            }

            movePoints.Clear();
            return handled;
        }

        private bool SendPointerPressed(int pointerID, PointerType pointerType, PointerPoint point, PointerModifierKeys modifierKeys)
        {
            using var pea = PointerEventArgs.Get(pointerID, pointerType, point, modifierKeys);
            this.sink.OnPointerPressed(this, pea);
            return pea.Handled;
        }

        private bool SendPointerReleased(int pointerID, PointerType pointerType, PointerPoint point, PointerModifierKeys modifierKeys)
        {
            using var pea = PointerEventArgs.Get(pointerID, pointerType, point, modifierKeys);
            this.sink.OnPointerReleased(this, pea);
            return pea.Handled;
        }

        /// <summary>
        /// A click that follows the previous one within the system's double-click time and
        /// rectangle is a double click (as Windows tells them for the mouse).
        /// </summary>
        private bool SendPointerClickedOrDoubleClicked(int pointerID, PointerType pointerType, PointerPoint point, RawPointerInfo rpi)
        {
            bool isDoubleClick = false;
            if (this.lastClickTimestamp.HasValue)
            {
                uint elapsed = unchecked(rpi.Timestamp - this.lastClickTimestamp.Value);
                System.Drawing.Size doubleClickSize = SystemInformation.DoubleClickSize;
                isDoubleClick = elapsed <= (uint)SystemInformation.DoubleClickTime
                    && Math.Abs(rpi.PixelLocation.X - this.lastClickScreenPoint.X) <= doubleClickSize.Width / 2
                    && Math.Abs(rpi.PixelLocation.Y - this.lastClickScreenPoint.Y) <= doubleClickSize.Height / 2;
            }

            using var pea = PointerEventArgs.Get(pointerID, pointerType, point, rpi.PointerModifierKeys);
            if (isDoubleClick)
            {
                this.lastClickTimestamp = null;
                this.sink.OnPointerDoubleClicked(this, pea);
                this.sink.OnDoubleClick(this, EventArgs.Empty);
            }
            else
            {
                this.lastClickTimestamp = rpi.Timestamp;
                this.lastClickScreenPoint = rpi.PixelLocation;
                this.sink.OnPointerClicked(this, pea);
                this.sink.OnClick(this, EventArgs.Empty);
            }

            return pea.Handled;
        }
    }
}
