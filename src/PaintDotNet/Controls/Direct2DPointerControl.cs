/*
 * A Direct2D-rendered control that hands its window messages and WinForms mouse callbacks to a
 * PointerInputProcessor, and receives pointer activity through its IPointerEventSink and
 * IMouseHWheelSink members. Those sink members keep PointerScreenPosition current, take mouse
 * capture on press and drop it on release or exit, then raise the public Pointer events through
 * overridable On methods. The mouse overrides are sealed: each records the screen position first,
 * and the base WinForms handling runs only when the processor reports it did not handle the call.
 * PointerScreenPosition is set to null when the pointer exits or the mouse leaves.
 */
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal abstract class Direct2DPointerControl
        : InternalDirect2DControlHW
        , IMouseHWheelSink
        , IPointerControl
        , IPointerEventSink
    {
        /// <summary>
        /// Built with this control as its target and base.WndProc as the route for messages it
        /// passes on.
        /// </summary>
        private readonly PointerInputProcessor pointerInputProcessor;

        protected Direct2DPointerControl()
        {
            this.pointerInputProcessor = new PointerInputProcessor(this, base.WndProc);
        }

        /// <summary>
        /// Every message goes to the processor; it reaches the base window procedure only through
        /// the delegate given at construction.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            this.pointerInputProcessor.RelayWndProc(ref m);
        }

        /// <summary>
        /// Forwards directly to the processor; the control keeps no copy of the setting.
        /// </summary>
        protected bool EnableRawPointerMessageProcessing
        {
            get => this.pointerInputProcessor.EnableRawPointerMessageProcessing;
            set => this.pointerInputProcessor.EnableRawPointerMessageProcessing = value;
        }

        /// <summary>
        /// Converts a screen point to this control's client coordinates with PointToClient.
        /// </summary>
        Point2Double IPointerPointTransform.TransformScreenToLocal(Point2Double screenPoint)
        {
            return this.PointToClient(screenPoint);
        }

        public Point2Double? PointerScreenPosition { get; private set; }

        protected override void OnHandleCreated()
        {
            // The processor gets the new handle before the base handler runs.
            this.pointerInputProcessor.RelayHandleCreated(this.Handle);
            base.OnHandleCreated();
        }

        protected override void OnHandleDestroyed()
        {
            // The processor releases the handle before the base teardown runs.
            this.pointerInputProcessor.RelayHandleDestroyed();
            base.OnHandleDestroyed();
        }

        #region IPointerControl Members    

        #region Device Changed
        /// <summary>
        /// Each event group below pairs a public event, a virtual On method that subclasses can
        /// override to raise it, and an explicit IPointerEventSink method that updates position or
        /// capture before calling that On method.
        /// </summary>
        public event EventHandler<IInputEventArgs> PointerDeviceChanged;
        protected virtual void OnPointerDeviceChanged(IInputEventArgs e)
        {
            this.PointerDeviceChanged.Raise(this, e);
        }

        void IPointerEventSink.OnPointerDeviceChanged(object sender, IInputEventArgs e)
        {
            this.OnPointerDeviceChanged(e);
        }
        #endregion

        #region Entered
        public event EventHandler<IPointerPointEventArgs> PointerEntered;
        protected virtual void OnPointerEntered(IPointerPointEventArgs e)
        {
            this.PointerEntered.Raise(this, e);
        }

        void IPointerEventSink.OnPointerEntered(object sender, IPointerPointEventArgs e)
        {
            this.PointerScreenPosition = e.Point.ScreenPosition;

            this.OnPointerEntered(e);
        }
        #endregion

        #region Pressed
        public event EventHandler<IPointerInputEventArgs> PointerPressed;
        protected virtual void OnPointerPressed(IPointerInputEventArgs e)
        {
            this.PointerPressed.Raise(this, e);
        }

        void IPointerEventSink.OnPointerPressed(object sender, IPointerInputEventArgs e)
        {
            // Capture keeps mouse messages coming to this control while a button is held, even
            // after the pointer leaves its bounds.
            this.Capture = true;

            this.PointerScreenPosition = e.Point.ScreenPosition;
            this.OnPointerPressed(e);
        }
        #endregion

        #region Moved
        public event EventHandler<IPointerInputEventArgs> PointerMoved;
        protected virtual void OnPointerMoved(IPointerInputEventArgs e)
        {
            this.PointerMoved.Raise(this, e);
        }

        void IPointerEventSink.OnPointerMoved(object sender, IPointerInputEventArgs e)
        {
            this.PointerScreenPosition = e.Point.ScreenPosition;
            this.OnPointerMoved(e);
        }
        #endregion

        #region Clicked
        public event EventHandler<IPointerPointEventArgs> PointerClicked;
        protected virtual void OnPointerClicked(IPointerPointEventArgs e)
        {
            this.PointerClicked.Raise(this, e);
        }

        void IPointerEventSink.OnPointerClicked(object sender, IPointerPointEventArgs e)
        {
            this.PointerScreenPosition = e.Point.ScreenPosition;

            this.OnPointerClicked(e);
        }

        void IPointerEventSink.OnClick(object sender, EventArgs e)
        {
            this.OnClick(e);
        }
        #endregion

        #region DoubleClicked
        public event EventHandler<IPointerPointEventArgs> PointerDoubleClicked;
        protected virtual void OnPointerDoubleClicked(IPointerPointEventArgs e)
        {
            this.PointerDoubleClicked.Raise(this, e);
        }

        void IPointerEventSink.OnPointerDoubleClicked(object sender, IPointerPointEventArgs e)
        {
            // With the StandardDoubleClick style off, double-clicks are dropped here: neither the
            // position nor the event is updated.
            if (this.GetStyle(ControlStyles.StandardDoubleClick))
            {
                this.PointerScreenPosition = e.Point.ScreenPosition;

                this.OnPointerDoubleClicked(e);
            }
        }

        void IPointerEventSink.OnDoubleClick(object sender, EventArgs e)
        {
            if (this.GetStyle(ControlStyles.StandardDoubleClick))
            {
                this.OnDoubleClick(e);
            }
        }
        #endregion

        #region Released
        public event EventHandler<IPointerInputEventArgs> PointerReleased;
        protected virtual void OnPointerReleased(IPointerInputEventArgs e)
        {
            this.PointerReleased.Raise(this, e);
        }

        void IPointerEventSink.OnPointerReleased(object sender, IPointerInputEventArgs e)
        {
            // Capture ends only when no button remains down, so releasing the left button while
            // the right is still held keeps the capture.
            if (e.Point.Buttons == PointerButtons.None)
            {
                this.Capture = false;
            }

            this.PointerScreenPosition = e.Point.ScreenPosition;
            this.OnPointerReleased(e);
        }
        #endregion

        #region Wheeled
        public event EventHandler<IPointerWheelEventArgs> PointerWheelChanged;
        protected virtual void OnPointerWheelChanged(IPointerWheelEventArgs e)
        {
            this.PointerWheelChanged.Raise(this, e);
        }

        void IPointerEventSink.OnPointerWheelChanged(object sender, IPointerWheelEventArgs e)
        {
            this.PointerScreenPosition = e.Point.ScreenPosition;
            this.OnPointerWheelChanged(e);
        }
        #endregion

        #region Exited
        public event EventHandler<IPointerPointEventArgs> PointerExited;
        protected virtual void OnPointerExited(IPointerPointEventArgs e)
        {
            this.PointerExited.Raise(this, e);
        }

        void IPointerEventSink.OnPointerExited(object sender, IPointerPointEventArgs e)
        {
            // Capture is released and the event raised before the position is cleared, so
            // PointerExited handlers still see the last known position.
            this.Capture = false;
            this.OnPointerExited(e);
            this.PointerScreenPosition = null;
        }
        #endregion

        protected sealed override void OnMouseEnter(EventArgs e)
        {
            // EventArgs carries no location, so the current cursor position is read instead.
            this.PointerScreenPosition = Control.MousePosition;

            if (!this.pointerInputProcessor.RelayMouseEnter(this, e))
            {
                base.OnMouseEnter(e);
            }
        }

        protected sealed override void OnMouseDown(MouseEventArgs e)
        {
            // The client-coordinate location is stored in screen coordinates before relaying; the
            // base handler runs only if the processor returns false.
            this.PointerScreenPosition = this.PointToScreen(e.Location);

            if (!this.pointerInputProcessor.RelayMouseDown(this, e))
            {
                base.OnMouseDown(e);
            }
        }

        protected sealed override void OnMouseMove(MouseEventArgs e)
        {
            this.PointerScreenPosition = this.PointToScreen(e.Location);

            if (!this.pointerInputProcessor.RelayMouseMove(this, e))
            {
                base.OnMouseMove(e);
            }
        }

        protected sealed override void OnMouseUp(MouseEventArgs e)
        {
            this.PointerScreenPosition = this.PointToScreen(e.Location);

            if (!this.pointerInputProcessor.RelayMouseUp(this, e))
            {
                base.OnMouseUp(e);
            }
        }

        protected sealed override void OnMouseClick(MouseEventArgs e)
        {
            this.PointerScreenPosition = this.PointToScreen(e.Location);

            if (!this.pointerInputProcessor.RelayMouseClick(this, e))
            {
                base.OnMouseClick(e);
            }
        }

        protected sealed override void OnMouseDoubleClick(MouseEventArgs e)
        {
            this.PointerScreenPosition = this.PointToScreen(e.Location);

            if (!this.pointerInputProcessor.RelayMouseDoubleClick(this, e))
            {
                base.OnMouseDoubleClick(e);
            }
        }

        protected sealed override void OnMouseWheel(MouseEventArgs e)
        {
            this.PointerScreenPosition = this.PointToScreen(e.Location);

            if (!this.pointerInputProcessor.RelayMouseWheel(this, e))
            {
                base.OnMouseWheel(e);
            }
        }
        #endregion

        #region MouseHWheel
        public event EventHandler<MouseHWheelEventArgs> MouseHWheel;
        /// <summary>
        /// Unlike the other raisers this one is not virtual, and it raises MouseHWheel itself only
        /// when the processor does not handle the event.
        /// </summary>
        protected void OnMouseHWheel(MouseHWheelEventArgs e)
        {
            if (!this.pointerInputProcessor.RelayMouseHWheel(this, e))
            {
                this.MouseHWheel.Raise(this, e);
            }
        }

        void IMouseHWheelSink.OnMouseHWheel(MouseHWheelEventArgs e)
        {
            // The horizontal wheel arguments carry ScreenX and ScreenY, which are stored directly
            // without a PointToScreen conversion.
            this.PointerScreenPosition = new Point2Int32(e.ScreenX, e.ScreenY);
            this.OnMouseHWheel(e);
        }

        #endregion

        protected sealed override void OnMouseLeave(EventArgs e)
        {
            if (!this.pointerInputProcessor.RelayMouseLeave(this, e))
            {
                base.OnMouseLeave(e);
            }

            // Cleared after the relay and any base handling, so MouseLeave handlers still see the
            // last position.
            this.PointerScreenPosition = null;
        }
    }
}
