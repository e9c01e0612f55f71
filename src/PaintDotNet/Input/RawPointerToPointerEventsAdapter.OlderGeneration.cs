/*
 * Turns raw pointer notifications into higher-level pointer events sent to a sink, and ignores pen
 * input. It tracks one active pointer (its ID, type and held buttons), which starts on the first
 * primary update and ends on leave or capture loss. A change of pointer ID releases the old
 * pointer's buttons and sends a leave before an enter for the new one. Each update walks its
 * sample history from the last index to index 0. Plain movement samples are batched into one move
 * event, and the batch is flushed before each button change, so downs, clicks and ups keep their
 * order between moves.
 */
namespace PaintDotNet.Input
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using PaintDotNet.Collections;
    using PaintDotNet.Diagnostics;
    using PaintDotNet.Rendering;

    internal sealed class RawPointerToPointerEventsAdapter
        : IRawPointerEventSink
    {
        private readonly IPointerEventSink sink;

        public RawPointerToPointerEventsAdapter(IPointerEventSink sink)
        {
            this.sink = Validate.IsNotNull(sink, nameof(sink));
        }

        /// <summary>
        /// Every handler starts with this check, so pen events are left unhandled and change no
        /// state.
        /// </summary>
        private bool ShouldProcessEvent(IRawPointerEventArgs e)
        {
            return e.PointerType != PointerInputType.Pen;
        }

        /// <summary>
        /// Calls to this are removed at compile time unless ENABLE_LOGGING is defined.
        /// </summary>
        [Conditional("ENABLE_LOGGING")]
        private static void Log(string message)
        {
            Console.WriteLine("    " + message);
        }

        void IRawPointerEventSink.OnRawPointerActivate(IRawPointerActivateEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            // Activation is accepted for any pointer type that passes the filter.
            e.Result = PointerActivateResult.Success;
            e.Handled = true;
        }

        /// <summary>
        /// Null means no pointer is active. The ID and type are set and cleared together, and the
        /// buttons hold what was down after the last processed sample.
        /// </summary>
        private int? activePointerID;
        private PointerInputType? activePointerType;
        private PointerButtons activePointerButtons;

        /// <summary>
        /// Losing capture ends the active pointer the same way a leave does. Events for other
        /// pointer IDs are only marked handled.
        /// </summary>
        void IRawPointerEventSink.OnRawPointerCaptureChanged(IRawPointerCaptureChangedEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            if (!this.activePointerID.HasValue)
            {
                return;
            }

            if (e.PointerID != this.activePointerID.Value)
            {
                return;
            }

            // Sends one up event per button enumerated from the held set, all at the
            // capture-change point.
            foreach (var button in this.activePointerButtons.Enumerate())
            {
                e.Handled |= SendPointerUp(e.PointerType, button, e.ScreenPoint);
            }

            // Cleared before the leave so no buttons remain held once the pointer is gone.
            this.activePointerButtons = default;

            e.Handled |= SendPointerLeave();

            this.activePointerID = null;
            this.activePointerType = null;
        }

        /// <summary>
        /// Only marks the event handled; the sink's enter is sent later, on the first primary
        /// update.
        /// </summary>
        void IRawPointerEventSink.OnRawPointerEnter(IRawPointerEnterEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Down, update and up share one path because button transitions are read per sample from
        /// the history, not from which callback fired.
        /// </summary>
        void IRawPointerEventSink.OnRawPointerDown(IRawPointerUpdateEventArgs e)
        {
            OnRawPointerUpdateImpl(e);
        }

        void IRawPointerEventSink.OnRawPointerUpdate(IRawPointerUpdateEventArgs e)
        {
            OnRawPointerUpdateImpl(e);
        }

        void IRawPointerEventSink.OnRawPointerUp(IRawPointerUpdateEventArgs e)
        {
            OnRawPointerUpdateImpl(e);
        }

        private void OnRawPointerUpdateImpl(IRawPointerUpdateEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            // We only care about the primary pointer, so ignore otherwise
            if (!e.IsPointerPrimary)
            {
                return;
            }

            IReadOnlyList<RawPointerInfo> pointerInfoHistory;

            // Is this a different pointer ID than we were dealing with previously? Then we need to "fake" releasing all buttons,
            // then "fake" a leave, then "fake" an enter.
            if (this.activePointerID.HasValue && e.PointerID != this.activePointerID.Value)
            {
                // release buttons
                foreach (var button in this.activePointerButtons.Enumerate())
                {
                    // Uses the stored type of the old pointer, since the held buttons belong to
                    // it; the point is the new event's position.
                    e.Handled |= SendPointerUp(this.activePointerType!.Value, button, e.ScreenPoint);
                }

                this.activePointerButtons = default;

                // fake a leave
                e.Handled |= SendPointerLeave();

                this.activePointerID = null;
                this.activePointerType = null;
            }

            // E.g. the first primary update with ID 5 and nothing active sets ID 5 and its type,
            // then sends enter before any move or button event.
            if (!this.activePointerID.HasValue)
            {
                // setup and fake an enter
                this.activePointerID = e.PointerID;
                this.activePointerType = e.PointerType;

                // fake an enter
                e.Handled |= SendPointerEnter();
            }

            // process pointer button state transitions and move events and fill in their intermediate point values
            pointerInfoHistory = e.PointerInfoHistory;
            // Gathers consecutive plain movement samples so they go out as one move carrying all
            // their points.
            List<RawPointerInfo> intermediateRawPointerInfos = new();

            // The move uses the newest sample's point and buttons. The list is cleared after
            // sending, so a later flush in the same call sends only newer points.
            void flushPointerMove()
            {
                if (intermediateRawPointerInfos.Count > 0)
                {
                    var lastRpi = intermediateRawPointerInfos.Last();
                    var buttons = PointerButtonsUtil.FromPointerFlags(lastRpi.PointerFlags);
                    var rpis = intermediateRawPointerInfos.Select(rpi => rpi.ScreenPoint).AsReadOnlyList();
                    e.Handled |= SendPointerMove(e.PointerType, buttons, lastRpi.ScreenPoint, rpis);
                    intermediateRawPointerInfos.Clear();
                }
            }

            // E.g. history[2] is a plain sample at P1, history[1] is LeftButtonDown at P2, and
            // history[0] is a plain sample at P3. P1 is buffered; at index 1 the flush sends
            // move(P1), then down(P2); P3 is buffered; the final flush sends move(P3).
            for (int i = pointerInfoHistory.Count - 1; i >= 0; --i)
            {
                var rpi = pointerInfoHistory[i];
                PointerButtons buttons;

                switch (rpi.ButtonChangeType)
                {
                    case RawPointerButtonChangeType.None:
                        {
                            buttons = PointerButtonsUtil.FromPointerFlags(rpi.PointerFlags);
                            intermediateRawPointerInfos.Add(rpi);
                            break;
                        }

                    default:
                        {
                            flushPointerMove();

                            // A down or up event carries only the button that changed, not the
                            // full held set.
                            buttons = PointerButtonsUtil.FromRawPointerButtonChangeType(rpi.ButtonChangeType);

                            switch (rpi.ButtonChangeType)
                            {
                                case RawPointerButtonChangeType.LeftButtonDown:
                                case RawPointerButtonChangeType.RightButtonDown:
                                case RawPointerButtonChangeType.MiddleButtonDown:
                                case RawPointerButtonChangeType.XButton1Down:
                                case RawPointerButtonChangeType.XButton2Down:
                                    {
                                        e.Handled |= SendPointerDown(e.PointerType, buttons, rpi.ScreenPoint);
                                        break;
                                    }

                                // A left release sends a click before the up; the other buttons
                                // send only an up.
                                case RawPointerButtonChangeType.LeftButtonUp:
                                    {
                                        e.Handled |= SendPointerClick(e.PointerType, buttons, rpi.ScreenPoint);
                                        e.Handled |= SendPointerUp(e.PointerType, buttons, rpi.ScreenPoint);
                                        break;
                                    }

                                case RawPointerButtonChangeType.RightButtonUp:
                                case RawPointerButtonChangeType.MiddleButtonUp:
                                case RawPointerButtonChangeType.XButton1Up:
                                case RawPointerButtonChangeType.XButton2Up:
                                    {
                                        e.Handled |= SendPointerUp(e.PointerType, buttons, rpi.ScreenPoint);
                                        break;
                                    }
                            }

                            break;
                        }
                }

                // Records the buttons held after each sample, from its pointer flags, so at the end
                // of the loop this is the state after the newest sample.
                this.activePointerButtons = PointerButtonsUtil.FromPointerFlags(rpi.PointerFlags);
            }

            // Sends any movement that followed the last button change.
            flushPointerMove();
        }

        /// <summary>
        /// The wheel goes only to the active pointer and carries the buttons recorded by the last
        /// update.
        /// </summary>
        void IRawPointerEventSink.OnRawPointerWheel(IRawPointerWheelEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            if (!this.activePointerID.HasValue)
            {
                return;
            }

            if (e.PointerID != this.activePointerID.Value)
            {
                return;
            }

            e.Handled |= SendPointerWheel(e.PointerType, this.activePointerButtons, e.ScreenPoint, e.WheelDirection, e.WheelDelta);
        }

        /// <summary>
        /// Mirrors capture loss: each held button gets an up, then the sink gets a leave and the
        /// active pointer is cleared.
        /// </summary>
        void IRawPointerEventSink.OnRawPointerLeave(IRawPointerLeaveEventArgs e)
        {
            if (!ShouldProcessEvent(e))
            {
                return;
            }

            e.Handled = true;

            if (!this.activePointerID.HasValue)
            {
                return;
            }

            if (e.PointerID != this.activePointerID.Value)
            {
                return;
            }

            foreach (var button in this.activePointerButtons.Enumerate())
            {
                e.Handled |= SendPointerUp(e.PointerType, button, e.ScreenPoint);
            }

            this.activePointerButtons = default;

            e.Handled |= SendPointerLeave();

            this.activePointerID = null;
            this.activePointerType = null;
        }

        /// <summary>
        /// Each Send helper takes args from Get, disposes them through using after the sink
        /// returns, and reports whether the sink handled them.
        /// </summary>
        private bool SendPointerEnter()
        {
            using var sinkArgs = InputEventArgs.Get();
            this.sink.OnPointerEnter(this, sinkArgs);
            return sinkArgs.Handled;
        }

        /// <summary>
        /// Intermediate points are the screen points of the batched samples, in the order they were
        /// processed.
        /// </summary>
        private bool SendPointerMove(PointerInputType pointerType, PointerButtons buttons, Point2Int32 screenPoint, IReadOnlyList<Point2Int32> intermediateScreenPoints)
        {
            using var sinkArgs = PointerEventArgs.Get(pointerType, buttons, screenPoint, intermediateScreenPoints);
            this.sink.OnPointerMove(this, sinkArgs);
            return sinkArgs.Handled;
        }

        private bool SendPointerDown(PointerInputType pointerType, PointerButtons buttons, Point2Int32 screenPoint)
        {
            using var sinkArgs = PointerEventArgs.Get(pointerType, buttons, screenPoint);
            this.sink.OnPointerDown(this, sinkArgs);
            return sinkArgs.Handled;
        }

        private bool SendPointerClick(PointerInputType pointerType, PointerButtons buttons, Point2Int32 screenPoint)
        {
            using var sinkArgs = PointerEventArgs.Get(pointerType, buttons, screenPoint);
            this.sink.OnPointerClick(this, sinkArgs);
            return sinkArgs.Handled;
        }

        private bool SendPointerUp(PointerInputType pointerType, PointerButtons buttons, Point2Int32 screenPoint)
        {
            using var sinkArgs = PointerEventArgs.Get(pointerType, buttons, screenPoint);
            this.sink.OnPointerUp(this, sinkArgs);
            return sinkArgs.Handled;
        }

        /// <summary>
        /// Wheel direction and delta pass through unchanged from the raw event.
        /// </summary>
        private bool SendPointerWheel(PointerInputType pointerType, PointerButtons buttons, Point2Int32 screenPoint, PointerWheelDirection wheelDirection, int wheelDelta)
        {
            using var sinkArgs = PointerEventArgs.Get(pointerType, buttons, screenPoint, wheelDirection, wheelDelta);
            this.sink.OnPointerWheel(this, sinkArgs);
            return sinkArgs.Handled;
        }

        private bool SendPointerLeave()
        {
            using var sinkArgs = InputEventArgs.Get();
            this.sink.OnPointerLeave(this, sinkArgs);
            return sinkArgs.Handled;
        }
    }
}
