/*
 * Builds the pointer input chain for a window. WinForms mouse events and raw pointer messages each
 * go through their own adapter into one shared PointerEventMultiplexer, which feeds the given
 * sink. The raw pointer processor comes from InputFactory and wraps the raw adapter. Window
 * messages enter through RelayWndProc, which lets that processor inspect them first and then
 * decides whether the original window procedure runs, while mouse callbacks go through the Relay
 * methods straight to the mouse adapter.
 */
using System;
using System.Windows.Forms;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.SystemLayer.Input;

namespace PaintDotNet.Input
{
    internal sealed class PointerInputProcessor
        : IWinFormsMouseEventSink
    {
        private readonly IPointerEventSink pointerEventSink;
        private readonly WinFormsWndProcDelegate wndProcDelegate;
        /// <summary>
        /// Shared by both adapters, so mouse and raw pointer input compete for one sender lock and
        /// one enter count.
        /// </summary>
        private readonly PointerEventMultiplexer pointerEventMultiplexer;
        private readonly MouseToPointerEventsAdapter mouseToPointerEventsAdapter;
        private readonly RawPointerToPointerEventsAdapter rawPointerToPointerEventsAdapter;

        private readonly IRawPointerMessageProcessor rawPointerMessageProcessor;

        public PointerInputProcessor(
            IPointerEventSink pointerEventSink,
            WinFormsWndProcDelegate wndProcDelegate)
        {
            Validate.Begin()
                .IsNotNull(pointerEventSink, nameof(pointerEventSink))
                .IsNotNull(wndProcDelegate, nameof(wndProcDelegate))
                .Check();

            this.pointerEventSink = pointerEventSink;
            this.wndProcDelegate = wndProcDelegate;

            this.pointerEventMultiplexer = new PointerEventMultiplexer(
                pointerEventSink);

            this.mouseToPointerEventsAdapter = new MouseToPointerEventsAdapter(
                this.pointerEventMultiplexer);

            this.rawPointerToPointerEventsAdapter = new RawPointerToPointerEventsAdapter(
                this.pointerEventMultiplexer);

            this.rawPointerMessageProcessor = InputFactory.Instance.CreateRawPointerMessageProcessor(
                this.rawPointerToPointerEventsAdapter);
        }

        /// <summary>
        /// Assigning true only tries to enable the processor; the getter reads the processor's own
        /// state, so it can stay false after true is assigned.
        /// </summary>
        public bool EnableRawPointerMessageProcessing
        {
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

        public void RelayWndProc(
            ref Message m)
        {
            // The processor sees each message before the original window procedure does.
            var result = rawPointerMessageProcessor.ProcessMessage(ref m);
            switch (result)
            {
                case ProcessMessageResult.Default:
                    wndProcDelegate(ref m);
                    break;

                // The processor has already handled this message, but the original window
                // procedure still runs. The mouse adapter is switched off meanwhile so that mouse
                // events raised during that call are not relayed a second time, and the finally
                // restores the previous state even if the procedure throws.
                case ProcessMessageResult.Hooked:
                    var oldIsEnabled = this.mouseToPointerEventsAdapter.IsEnabled;
                    this.mouseToPointerEventsAdapter.IsEnabled = false;

                    try
                    {
                        wndProcDelegate(ref m);
                    }
                    finally
                    {
                        this.mouseToPointerEventsAdapter.IsEnabled = oldIsEnabled;
                    }

                    break;

                // Discarded messages never reach the original window procedure.
                case ProcessMessageResult.Discarded:
                    break;
            }
        }

        /// <summary>
        /// The Relay methods below forward directly; disabling happens inside the adapter, which
        /// returns false while it is off.
        /// </summary>
        public bool RelayMouseEnter(
            object sender,
            EventArgs e)
        {
            return this.mouseToPointerEventsAdapter.RelayMouseEnter(sender, e);
        }

        public bool RelayMouseDown(
                object sender,
                MouseEventArgs e)
        {
            return this.mouseToPointerEventsAdapter.RelayMouseDown(sender, e);
        }

        public bool RelayMouseMove(object sender, MouseEventArgs e)
        {
            return this.mouseToPointerEventsAdapter.RelayMouseMove(sender, e);
        }

        public bool RelayMouseUp(object sender, MouseEventArgs e)
        {
            return this.mouseToPointerEventsAdapter.RelayMouseUp(sender, e);
        }

        public bool RelayMouseWheel(object sender, MouseEventArgs e)
        {
            return this.mouseToPointerEventsAdapter.RelayMouseWheel(sender, e);
        }

        public bool RelayMouseHWheel(object sender, MouseHWheelEventArgs e)
        {
            return this.mouseToPointerEventsAdapter.RelayMouseHWheel(sender, e);
        }

        public bool RelayMouseLeave(
            object sender, 
            EventArgs e)
        {
            return this.mouseToPointerEventsAdapter.RelayMouseLeave(sender, e);
        }
    }
}
