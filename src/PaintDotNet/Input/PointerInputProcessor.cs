/*
 * Turns one window's messages and WinForms mouse events into calls on a single pointer event sink.
 * The constructor builds two input paths that meet in a PointerEventMultiplexer, which forwards to
 * the sink. Raw pointer messages go from RawPointerMessageProcessor to
 * RawPointerToPointerEventsAdapter, and mouse events go through MouseToPointerEventsAdapter.
 * RelayWndProc lets the raw processor see every message first, and its result decides whether the
 * wrapped WndProc delegate still runs. RelayHandleCreated records the window handle and registers
 * it for pointer device notifications, and RelayHandleDestroyed clears it.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Input
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed unsafe class PointerInputProcessor
        : IWinFormsMouseEventSink
    {
        private readonly IPointerEventSink pointerEventSink;
        /// <summary>
        /// Holds the window handle between RelayHandleCreated and RelayHandleDestroyed, and is null
        /// when no handle is current.
        /// </summary>
        private IntPtr? sinkHwnd;
        /// <summary>
        /// Receives every message that the raw pointer processor does not fully consume.
        /// </summary>
        private readonly WinFormsWndProcDelegate wndProcDelegate;

        private readonly PointerEventMultiplexer pointerEventMultiplexer;
        private readonly MouseToPointerEventsAdapter mouseToPointerEventsAdapter;
        private readonly RawPointerToPointerEventsAdapter rawPointerToPointerEventsAdapter;
        private readonly RawPointerMessageProcessor rawPointerMessageProcessor;

        public PointerInputProcessor(
            IPointerEventSink pointerEventSink,
            WinFormsWndProcDelegate wndProcDelegate)
        {
            // Both dependencies are required, and this check runs before any field is assigned or
            // any child object is built.
            Validate.Begin()
                .IsNotNull(pointerEventSink)
                .IsNotNull(wndProcDelegate)
                .Check();

            this.pointerEventSink = pointerEventSink;
            this.wndProcDelegate = wndProcDelegate;

            // Construction order follows the dependencies: the multiplexer first because both
            // adapters feed it, and the raw adapter before the message processor that wraps it.
            pointerEventMultiplexer = new PointerEventMultiplexer(pointerEventSink);
            mouseToPointerEventsAdapter = new MouseToPointerEventsAdapter(pointerEventMultiplexer);
            rawPointerToPointerEventsAdapter = new RawPointerToPointerEventsAdapter(pointerEventMultiplexer);
            rawPointerMessageProcessor = new RawPointerMessageProcessor(rawPointerToPointerEventsAdapter);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to process raw pointer messages.
        /// </summary>
        public bool EnableRawPointerMessageProcessing
        {
            // Reports the processor's own state rather than the last assigned value, so reading it
            // after assigning true shows whatever TryEnable achieved.
            get => rawPointerMessageProcessor.IsEnabled;
            set
            {
                if (value)
                {
                    rawPointerMessageProcessor.TryEnable();
                }
                else
                {
                    rawPointerMessageProcessor.Disable();
                }
            }
        }

        public void RelayHandleCreated(IntPtr hwnd)
        {
            sinkHwnd = hwnd;
            // The return value is discarded, so a failed registration does not stop the handle
            // from being recorded.
            _ = Windows.RegisterPointerDeviceNotifications((HWND)hwnd, false);
        }

        public void RelayHandleDestroyed()
        {
            sinkHwnd = null;
        }

        public void RelayWndProc(ref Message m)
        {
            // Every message passes through the raw pointer processor before the WndProc delegate
            // can see it.
            ProcessMessageResult processResult = rawPointerMessageProcessor.ProcessMessage(ref m);

            switch (processResult)
            {
                case ProcessMessageResult.Unprocessed:
                    // m wasn't one of the raw pointer messages, so pass it to the WndProc.
                    wndProcDelegate(ref m);
                    break;

                case ProcessMessageResult.ProcessedButUnhandled:
                    // m was one of the raw pointer messages, but not handled by the raw pointer message processor.
                    // Pass it to the WndProc with the mouse-to-pointer events adapter disabled.
                    bool wasEnabled = mouseToPointerEventsAdapter.IsEnabled;
                    // The mouse adapter is switched off only while the WndProc handles this raw
                    // pointer message, so mouse events raised during that call are not turned into
                    // pointer events. The finally block restores the earlier value rather than
                    // true, so nested calls and exceptions leave the flag as it was.
                    mouseToPointerEventsAdapter.IsEnabled = false;
                    try
                    {
                        wndProcDelegate(ref m);
                    }
                    finally
                    {
                        mouseToPointerEventsAdapter.IsEnabled = wasEnabled;
                    }

                    break;

                case ProcessMessageResult.ProcessedAndHandled:
                    // m was one of the raw pointer messages, and was handled by the raw pointer message processor.
                    // Don't pass it down to the WndProc.
                    break;

                // Any other result drops the message, the same as ProcessedAndHandled.
                default:
                    break;
            }
        }

        /// <summary>
        /// The mouse relays forward unchanged to the mouse adapter and return its result, so they
        /// are subject to its IsEnabled flag.
        /// </summary>
        public bool RelayMouseEnter(object sender, EventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseEnter(sender, e);

        public bool RelayMouseDown(object sender, MouseEventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseDown(sender, e);

        public bool RelayMouseMove(object sender, MouseEventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseMove(sender, e);

        public bool RelayMouseUp(object sender, MouseEventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseUp(sender, e);

        public bool RelayMouseClick(object sender, MouseEventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseClick(sender, e);

        public bool RelayMouseDoubleClick(object sender, MouseEventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseDoubleClick(sender, e);

        public bool RelayMouseWheel(object sender, MouseEventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseWheel(sender, e);

        public bool RelayMouseHWheel(object sender, MouseHWheelEventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseHWheel(sender, e);

        public bool RelayMouseLeave(object sender, EventArgs e)
            => mouseToPointerEventsAdapter.RelayMouseLeave(sender, e);
    }
}
