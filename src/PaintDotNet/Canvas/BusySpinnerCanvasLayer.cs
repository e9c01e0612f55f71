/*
 * Draws an animated busy spinner on the canvas and fades it in and out through an animated opacity
 * value. ShowSpinner arms a one-shot timer, and if the spinner is still wanted when it ticks,
 * opacity animates to 1; HideSpinner cancels that timer and animates opacity to 0. Each opacity
 * change sets IsVisible, which starts or stops the frame animation and repaints the spinner's
 * area. Rendering picks the current frame, converts it from sRGB to the view's color space when
 * they differ, applies the opacity and draws it centered on CanvasCenterPoint or on the visible
 * canvas center.
 */
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Resources;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.UI.Media;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PaintDotNet.Canvas
{
    /// <summary>
    /// The layer's visibility follows its opacity rather than being set directly, so callers use
    /// ShowSpinner, HideSpinner and HideSpinnerOnNextSelectionRenderingChanged.
    /// </summary>
    internal sealed class BusySpinnerCanvasLayer
        : CanvasLayer
    {
        /// <summary>
        /// Frames indexed by busySpinnerFrameIndex; the pixel size of frame 0 sets the drawn size
        /// of every frame.
        /// </summary>
        private readonly ScaledResource<IReadOnlyList<DeviceBitmap>> busySpinnerFrames;
        /// <summary>
        /// Created on first use in EnsureInitialized, so it stays null until the layer first
        /// becomes visible or renders.
        /// </summary>
        private AnimatedInt32? busySpinnerFrameIndex;
        /// <summary>
        /// Built once in the constructor and handed to Invalidate, which calls it with a view to
        /// get the padded spinner rect.
        /// </summary>
        private readonly CalculateInvalidCanvasRectCallback getBusySpinnerRect;
        private IAnimatedValue<double> opacity;
        /// <summary>
        /// Non-null while a hide is armed; the subscribed lambda hides only if it is still the
        /// value of this field.
        /// </summary>
        private EventHandler? hideSpinnerOnNextSelectionRenderingChangedHandler;
        /// <summary>
        /// The wanted state, separate from opacity; the timer tick reads it so a spinner that was
        /// cancelled in the meantime is never shown.
        /// </summary>
        private bool desiredSpinnerIsVisible;
        private Timer? showSpinnerDebounceTimer;
        /// <summary>
        /// Read only when ShowSpinner creates the timer, so a change affects later calls, not one
        /// already waiting.
        /// </summary>
        private int showSpinnerDelayMs = 1000;
        /// <summary>
        /// The view that srgbColorContext and cachedColorMgmtEffect were created for.
        /// </summary>
        private CanvasView? lastCanvasView;
        private IDeviceColorContext srgbColorContext;
        private ColorManagementEffect cachedColorMgmtEffect;
        /// <summary>
        /// When null, the spinner centers on the visible canvas bounds of the view being rendered.
        /// </summary>
        private Point2Double? canvasCenterPt;

        public BusySpinnerCanvasLayer()
        {
            this.getBusySpinnerRect = GetBusySpinnerCanvasInvalidRect;
            this.busySpinnerFrames = AnimatedResources.BusySpinnerDeviceBitmaps;
            // Hidden at start to match the initial opacity of 0.
            this.IsVisible = false;
            this.opacity = new AnimatedCoarseGrainedDouble(0.0, 0.03125);
            this.opacity.ValueChanged += this.OnOpacityValueChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // The pending timer is freed as well, so its tick cannot reach a disposed layer, and
            // clearing the handler field makes any still-subscribed selection handler return
            // without hiding.
            DisposableUtil.Free(ref this.busySpinnerFrameIndex, disposing);
            DisposableUtil.Free(ref this.opacity, disposing);

            this.CancelShowSpinner();
            this.CancelHideSpinnerOnNextSelectionRenderingChanged();

            base.Dispose(disposing);
        }

        public Point2Double? CanvasCenterPoint
        {
            get
            {
                return this.canvasCenterPt;
            }

            set
            {
                // The old rect is invalidated before the change and the new one after it, so the
                // spinner is erased at its old spot and drawn at its new one.
                if (value != this.canvasCenterPt)
                {
                    InvalidateBusySpinner();
                    this.canvasCenterPt = value;
                    InvalidateBusySpinner();
                }
            }
        }

        public int ShowSpinnerDelayMs
        {
            get
            {
                return this.showSpinnerDelayMs;
            }

            set
            {
                this.showSpinnerDelayMs = value;
            }
        }

        private void AnimateOpacityTo(double value)
        {
            this.VerifyAccess();

            // Comparing with the target rather than the current value keeps repeated calls from
            // restarting a fade that is already heading there.
            if (this.opacity.FinalValue != value)
            {
                this.opacity.AnimateValueTo(value, 0.5, AnimationTransitionType.Smooth);
            }
        }

        private void OnOpacityValueChanged(object? sender, AnimatedValueChangedEventArgs<double> e)
        {
            this.VerifyAccess();
            this.VerifyNotDisposed();

            // Captured before IsVisible changes; when it goes from hidden to visible,
            // OnIsVisibleChanged does the invalidating instead.
            bool invalidate1 = !this.IsDisposed && this.IsVisible;

            // Any nonzero opacity counts as visible, so the layer stays visible for the whole
            // fade-out and hides only when opacity reaches exactly 0.
            bool visible = e.NewValue != 0.0;

            this.IsVisible = visible;

            if (invalidate1)
            {
                InvalidateBusySpinner();
            }
        }

        /// <summary>
        /// Shows a busy spinner after a delay, at CanvasCenterPoint or, if that is not set, at the center of
        /// the visible canvas area.
        /// </summary>
        public void ShowSpinner()
        {
            this.VerifyAccess();

            // The general philosophy to spinner layer managment is that the API is shaped by which user action
            // triggered a change instead of booleans that the user needs to set. That's why
            // ShowSpinner() / ShowSpinnerImpl() and HideSpinner() / HideSpinnerImpl() exist. If we ever need to change the logic of these,
            // outside classes shouldn't have to know about those changes.
            this.CancelHideSpinnerOnNextSelectionRenderingChanged();

            // A second call while the spinner is already wanted keeps the running timer, so the
            // delay is measured from the first call.
            if (!this.desiredSpinnerIsVisible)
            {
                this.desiredSpinnerIsVisible = true;

                // The busy spinner might not take this much time to load, that's why we debounce it
                DisposableUtil.Free(ref this.showSpinnerDebounceTimer);
                // A Windows Forms timer raises Tick on the UI thread, which the VerifyAccess in
                // the tick handler relies on.
                this.showSpinnerDebounceTimer = new Timer();
                this.showSpinnerDebounceTimer.Tick += OnShowBusySpinnerDebounceTimerTick;
                this.showSpinnerDebounceTimer.Interval = showSpinnerDelayMs;
                this.showSpinnerDebounceTimer.Start();
            }
        }

        private void OnShowBusySpinnerDebounceTimerTick(object? sender, EventArgs e)
        {
            this.VerifyAccess();
            // Freed on its first tick, so the timer acts as a one-shot delay.
            DisposableUtil.Free(ref this.showSpinnerDebounceTimer);

            if (this.desiredSpinnerIsVisible && !this.IsDisposed)
            {
                this.ShowSpinnerImpl();
            }
        }

        private void CancelShowSpinner()
        {
            this.desiredSpinnerIsVisible = false;

            DisposableUtil.Free(ref this.showSpinnerDebounceTimer);
        }

        private void ShowSpinnerImpl()
        {
            this.VerifyAccess();
            this.AnimateOpacityTo(1.0);
        }

        /// <summary>
        /// Hides the busy spinner.
        /// </summary>
        public void HideSpinner()
        {
            this.VerifyAccess();
            this.CancelHideSpinnerOnNextSelectionRenderingChanged();
            this.CancelShowSpinner();
            this.desiredSpinnerIsVisible = false;
            this.AnimateOpacityTo(0.0);
        }

        /// <summary>
        /// Waits until the next selection rendering change to hide the spinner.
        /// The reason for waiting for the selection rendering change is that the spinner is used as a placeholder for a selection when
        /// the selection bounds are not known yet. If we hide the spinner at an intermediary point, the flow would be jarring.
        /// </summary>
        public void HideSpinnerOnNextSelectionRenderingChanged()
        {
            this.VerifyAccess();

            // Without a DocumentCanvas owner there is no selection layer to wait for, so the
            // spinner hides at once.
            if (this.Owner is not DocumentCanvas documentCanvas)
            {
                this.HideSpinner();
                return;
            }

            SelectionCanvasLayer selectionCanvasLayer = documentCanvas.SelectionCanvasLayer;

            // An already armed handler is reused, so repeated calls keep a single pending hide.
            if (this.hideSpinnerOnNextSelectionRenderingChangedHandler == null)
            {
                // A weak reference so the subscription on the selection layer does not keep this
                // layer alive.
                WeakReference<BusySpinnerCanvasLayer> weakThis = new(this);

                EventHandler? selectionRenderingChangedHandler = null;

                selectionRenderingChangedHandler = (sender, e) =>
                {
                    using var _ = Profiling.UseEnter("SelectionRenderingChangedHandler");

                    // Detaches itself first, so it runs at most once even when this layer is gone
                    // or the hide was cancelled.
                    selectionCanvasLayer.RenderingChanged -= selectionRenderingChangedHandler!;

                    if (weakThis.TryGetTarget() is not BusySpinnerCanvasLayer me)
                    {
                        return;
                    }

                    // If ShowSpinner, HideSpinner or Dispose cleared the field, or a newer handler
                    // replaced it, this stale handler does nothing.
                    if (selectionRenderingChangedHandler != me.hideSpinnerOnNextSelectionRenderingChangedHandler)
                    {
                        return;
                    }

                    me.hideSpinnerOnNextSelectionRenderingChangedHandler = null;

                    if (me.IsDisposed)
                    {
                        return;
                    }

                    me.HideSpinner();
                };

                this.hideSpinnerOnNextSelectionRenderingChangedHandler = selectionRenderingChangedHandler;
            }

            // Ensure there's guaranteed to be only one copy of the handler
            selectionCanvasLayer.RenderingChanged -= this.hideSpinnerOnNextSelectionRenderingChangedHandler;
            // Removing before adding keeps repeated calls from subscribing the same handler twice.
            selectionCanvasLayer.RenderingChanged += this.hideSpinnerOnNextSelectionRenderingChangedHandler;
        }

        private void CancelHideSpinnerOnNextSelectionRenderingChanged()
        {
            // Only clears the field; the lambda stays subscribed until the next RenderingChanged,
            // when it detaches itself and returns early.
            this.hideSpinnerOnNextSelectionRenderingChangedHandler = null;
        }

        private void InvalidateBusySpinner()
        {
            // The callback ignores the rect passed here and computes the spinner's rect for each
            // view itself.
            Invalidate(this.getBusySpinnerRect, RectDouble.Empty);
        }

        private RectDouble GetBusySpinnerCanvasRect(CanvasView canvasView)
        {
            var sourceScaleFactor = this.busySpinnerFrames.ScaleFactor;
            // Frame 0's pixel size is rescaled from the resource's scale factor to the current UI
            // scale, giving a logical viewport size that is then converted to canvas units, so the
            // spinner keeps the same on-screen size at any zoom.
            var logicalSourceSize = (SizeDouble)UIScaleFactor.RescalePixels((SizeFloat)this.busySpinnerFrames.Resource[0].PixelSize, sourceScaleFactor, UIScaleFactor.Current);
            var canvasSize = canvasView.ConvertViewportToCanvas(logicalSourceSize);

            // An explicit CanvasCenterPoint wins; otherwise the center moves with scrolling and
            // zoom.
            var centerPoint = this.CanvasCenterPoint ?? canvasView.GetVisibleCanvasBounds().Center;
            var rect = RectDouble.FromCenter(centerPoint, canvasSize);

            return rect;
        }

        private RectDouble GetBusySpinnerCanvasInvalidRect(CanvasView canvasView, RectDouble canvasRectIgnored)
        {
            const double paddingPixels = 2.0;
            // Two viewport pixels are converted per axis, so the invalidated area keeps a
            // two-pixel screen margin around the spinner whatever the zoom.
            double padCanvasWidth = canvasView.ConvertViewportDXToCanvasDX(paddingPixels);
            double padCanvasHeight = canvasView.ConvertViewportDYToCanvasDY(paddingPixels);

            var rect2 = this.GetBusySpinnerCanvasRect(canvasView);
            rect2 = RectDouble.Inflate(rect2, padCanvasWidth, padCanvasHeight);

            return rect2;
        }

        private void OnBusySpinnerFrameIndexValueChanged(object? sender, AnimatedValueChangedEventArgs<int> e)
        {
            // Frame changes repaint only while visible; a tick that arrives while hidden stops the
            // animation.
            if (this.IsVisible)
            {
                InvalidateBusySpinner();
            }
            else
            {
                this.busySpinnerFrameIndex?.StopAnimation();
            }
        }

        private void EnsureInitialized()
        {
            if (this.busySpinnerFrameIndex == null)
            {
                this.busySpinnerFrameIndex = new AnimatedInt32(0);
                this.busySpinnerFrameIndex.ValueChanged += this.OnBusySpinnerFrameIndexValueChanged;
            }

            // Restarts the frame animation after hiding stopped it, keeping the existing index
            // object.
            if (!this.busySpinnerFrameIndex.IsAnimating)
            {
                AnimatedResources.StartBusySpinnerAnimation(this.busySpinnerFrameIndex);
            }
        }

        protected override void OnIsVisibleChanged(bool oldValue, bool newValue)
        {
            if (newValue)
            {
                this.EnsureInitialized();
                // Initialization comes first so the frame index exists before the repaint it
                // triggers.
                InvalidateBusySpinner();
            }
            else
            {
                // Repaints the area so the last drawn frame is erased, then stops frame changes
                // while hidden.
                InvalidateBusySpinner();
                this.busySpinnerFrameIndex?.StopAnimation();
            }

            base.OnIsVisibleChanged(oldValue, newValue);
        }

        protected override void OnInvalidateDeviceResources(CanvasView canvasView)
        {
            // Cached resources are dropped only for the view they were made for, and
            // lastCanvasView is cleared so the next render treats any view as new.
            if (canvasView == this.lastCanvasView)
            {
                this.InvalidateDeviceResourcesImpl(canvasView);
                this.lastCanvasView = null;
            }

            base.OnInvalidateDeviceResources(canvasView);
        }

        private void InvalidateDeviceResourcesImpl(CanvasView canvasView)
        {
            DisposableUtil.Free(ref this.srgbColorContext);
            DisposableUtil.Free(ref this.cachedColorMgmtEffect);
        }

        protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
        {
            // A render on a different view drops resources made for the previous one before they
            // are used here.
            if (canvasView != this.lastCanvasView)
            {
                this.InvalidateDeviceResourcesImpl(canvasView);
            }

            this.lastCanvasView = canvasView;

            // Ensures busySpinnerFrameIndex is non-null before it is used as an index below.
            this.EnsureInitialized();

            // Clamped to the 0 to 1 range; at 0 nothing is drawn.
            float opacity = System.Math.Clamp((float)this.opacity.Value, 0.0f, 1.0f);

            if (opacity > 0.0f)
            {
                var bitmap = this.busySpinnerFrames.Resource[(this.busySpinnerFrameIndex)!.Value];

                // This method owns the reference; each ReplaceRef below swaps it for the wrapping
                // effect, and the final image is disposed after drawing.
                IDeviceImage image = dc.GetCachedOrCreateResource(bitmap).CreateRef();

                // Check if we need to do color management (if the canvas isn't in sRGB)
                if (canvasView.ColorContext.ColorSpace != DeviceColorSpace.sRGB)
                {
                    // Create sRGB color context if we don't have one
                    if (this.srgbColorContext == null)
                    {
                        // The frames are treated as sRGB, so this context is the conversion's
                        // source.
                        this.srgbColorContext = dc.CreateColorContext(DeviceColorSpace.sRGB);
                    }

                    // Create cached color management effect if we don't have one
                    if (this.cachedColorMgmtEffect == null)
                    {
                        this.cachedColorMgmtEffect = new ColorManagementEffect(dc);
                    }

                    // Insert source image into effect
                    this.cachedColorMgmtEffect.Properties.Source.Set(image, setOnlyIfChanged: true);

                    // Insert the source bitmap possible color space into the effect
                    this.cachedColorMgmtEffect.Properties.SourceColorContext.SetValue(ref this.srgbColorContext);

                    // Set the desired destination color space
                    IDeviceColorContext destinationColorContext = canvasView.ColorContext.ColorContext;
                    this.cachedColorMgmtEffect.Properties.DestinationColorContext.SetValue(ref destinationColorContext);

                    // From here on the image is the color-managed output, which any opacity step
                    // wraps.
                    image = image.ReplaceRef(this.cachedColorMgmtEffect.CreateRef());
                }

                // Apply opacity for fade-in effect
                if (opacity != 1.0f)
                {
                    // At full opacity this step is skipped, so the image is drawn without an extra
                    // effect.
                    var opacityEffect = new OpacityEffect(dc, image, opacity);
                    image = image.ReplaceRef(opacityEffect);
                }

                var spinnerRect = this.GetBusySpinnerCanvasRect(canvasView);
                // Drawn in canvas coordinates at the unpadded rect; the invalidation rect adds the
                // margin around it.
                dc.DrawImage(image, (RectFloat)spinnerRect);
                image.Dispose();
            }
        }
    }
}
