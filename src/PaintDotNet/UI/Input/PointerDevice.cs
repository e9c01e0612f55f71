/*
 * Tracks one pointer's state for a presentation source and turns raw enter, move, press, release
 * and exit notifications into routed events on UI elements. A derived device calls
 * ProcessPointerEntered first, then the move, press and release methods, and ProcessPointerExited
 * last; the move, press, release and exit methods throw when no enter has been processed. Each
 * move picks a Target, either the captured element or the element hit at the new position. It
 * raises exit and enter events when Target changes, then preview and bubbling move events. Changes
 * to capture, to the target's visual or to its presentation source schedule one deferred hit test
 * that replays the last point through the same move path.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Input;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using UPoint = PaintDotNet.Rendering.Point2Double;
using UVec2 = PaintDotNet.Rendering.Vector2Double;

namespace PaintDotNet.UI.Input
{
    internal abstract class PointerDevice
        : InputDevice
    {
        /// <summary>
        /// Order matches the indices used by the button-state properties, from 0 for Left through 4
        /// for XButton2.
        /// </summary>
        private static readonly PointerButton[] allButtons =
            [PointerButton.Left, PointerButton.Right, PointerButton.Middle, PointerButton.XButton1, PointerButton.XButton2];

        private bool isEntered = false;
        private PointerPoint? point = null;
        private PointerPoint? targetPoint = null;
        private PooledNativeList<PointerPoint>? intermediatePoints = null;
        /// <summary>
        /// One slot per button, indexed by (int)PointerButton; GetButtonState and the press and
        /// release methods rely on those casts falling in 0..4.
        /// </summary>
        private readonly PooledNativeList<PointerButtonState> buttonStates;

        /// <summary>
        /// True while a dispatcher callback is pending, so repeated InvalidateHitTest calls before
        /// it runs queue only one.
        /// </summary>
        private bool isUpdateHitTestQueued = false;
        private readonly Action queuedUpdateHitTestCallback;

        internal PointerDevice(PresentationSource presentationSource)
            : base(presentationSource)
        {
            // Each handler delegate is stored once and reused for every subscribe and unsubscribe.
            this.onPointerOverElementPresentationSourceChanged = OnPointerOverElementPresentationSourceChanged;
            this.onPointerOverElementVisualInvalidated = OnPointerOverElementVisualInvalidated;
            this.onPointerCaptureElementPresentationSourceChanged = OnPointerCaptureElementPresentationSourceChanged;

            this.queuedUpdateHitTestCallback = QueuedUpdateHitTest;

            // Pooled list sized to five, with every button set to Released, so a new device starts
            // with nothing pressed.
            this.buttonStates = PooledNativeList<PointerButtonState>.Get();
            this.buttonStates.Count = 5;
            this.buttonStates[0] = PointerButtonState.Released;
            this.buttonStates[1] = PointerButtonState.Released;
            this.buttonStates[2] = PointerButtonState.Released;
            this.buttonStates[3] = PointerButtonState.Released;
            this.buttonStates[4] = PointerButtonState.Released;
        }

        public bool IsEntered => this.isEntered;

        /// <summary>
        /// The raw, untransformed point in composition-target space; null until the first processed
        /// move.
        /// </summary>
        internal PointerPoint? CurrentTargetPoint => this.point;

        /// <summary>
        /// Its last element always equals the current point, as ProcessPointerMoved enforces.
        /// </summary>
        internal IReadOnlyList<PointerPoint>? CurrentIntermediatePoints => this.intermediatePoints;

        public PointerButtonState LeftButton => this.buttonStates[0];

        public PointerButtonState RightButton => this.buttonStates[1];

        public PointerButtonState MiddleButton => this.buttonStates[2];

        public PointerButtonState XButton1 => this.buttonStates[3];

        public PointerButtonState XButton2 => this.buttonStates[4];

        public void UpdateCursor()
        {
            this.PresentationSource.UpdateCursor();
        }

        public IReadOnlyList<PointerButton> GetButtons()
        {
            return allButtons;
        }

        public PointerButtonState GetButtonState(PointerButton button)
        {
            VerifyAccess();
            return this.buttonStates[(int)button];
        }

        public PointerPoint GetPoint(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo);
            VerifyAccess();

            // point is null before the first processed move, so GetPoint cannot be used until
            // then; TryGetPoint returns null instead.
            if (!this.point.HasValue)
            {
                throw new InvalidOperationException("Cannot call GetPosition() when CurrentTargetPosition is null");
            }

            // The matrix is fetched on each call, so the result follows the element's current
            // placement.
            Matrix3x2Double txToElement = this.PresentationSource.CompositionTarget.GetMatrixToVisual(relativeTo);

            return this.point.Value.Transform(ref txToElement);
        }

        public PointerPoint? TryGetPoint(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo);
            VerifyAccess();

            if (!this.point.HasValue)
            {
                return null;
            }
            else
            {
                // The null check above means GetPoint's throw cannot occur on this path.
                return GetPoint(relativeTo);
            }
        }

        public IReadOnlyList<PointerPoint> GetIntermediatePoints(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo);
            VerifyAccess();

            if (this.intermediatePoints is null)
            {
                throw new InvalidOperationException("Cannot call GetIntermediatePoints() when CurrentIntermediatePoints is null");
            }

            Matrix3x2Double txToElement = this.PresentationSource.CompositionTarget.GetMatrixToVisual(relativeTo);

            // Every intermediate point is mapped with the same matrix, taken once when this method
            // is called.
            return this.intermediatePoints.SelectRO(pt => pt.Transform(ref txToElement));
        }

        public IReadOnlyList<PointerPoint>? TryGetIntermediatePoints(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo);
            VerifyAccess();

            if (this.intermediatePoints is null)
            {
                return null;
            }
            else
            {
                return GetIntermediatePoints(relativeTo);
            }

        }

        private static readonly DependencyPropertyKey CapturedPropertyKey =
            BasicProperty.RegisterReadOnly(
                nameof(Captured),
                typeof(UIElement),
                typeof(PointerDevice),
                new BasicPropertyMetadata(null));

        public static readonly DependencyProperty CapturedProperty = CapturedPropertyKey.DependencyProperty;

        /// <summary>
        /// Read-only dependency property with a default of null; only Capture and ReleaseCapture
        /// write it.
        /// </summary>
        public UIElement Captured
        {
            get => (UIElement)this.GetValue(CapturedProperty);
            private set => this.SetValue(CapturedPropertyKey, value);
        }

        private static readonly DependencyPropertyKey TargetPropertyKey =
            BasicProperty.RegisterReadOnly(
                nameof(Target),
                typeof(UIElement),
                typeof(PointerDevice),
                new BasicPropertyMetadata(null));

        public static readonly DependencyProperty TargetProperty = TargetPropertyKey.DependencyProperty;

        /// <summary>
        /// The element under the pointer, or the captured element while capture is held; only the
        /// move and exit paths write it.
        /// </summary>
        public UIElement Target
        {
            get => (UIElement)this.GetValue(TargetProperty);
            private set => this.SetValue(TargetPropertyKey, value);
        }

        public bool Capture(UIElement element)
        {
            VerifyAccess();

            // A null element means release, which returns false if nothing was captured.
            if (element is null)
            {
                return this.ReleaseCapture();
            }
            else
            {
                var pres = PresentationSource.FromVisual(element);
                // Capture is limited to elements in this device's own presentation source; any
                // other element throws.
                if (this.PresentationSource != pres)
                {
                    throw new ArgumentException("element is from a different PresentationSource");
                }

                UIElement? currentCaptured = this.Captured;

                // Capturing the already-captured element is a no-op that raises no events.
                if (element == currentCaptured)
                {
                    return true;
                }

                if (currentCaptured is not null)
                {
                    // The old element loses capture first, so LostPointerCapture fires on it
                    // before GotPointerCapture fires on the new element.
                    _ = ReleaseCapture();
                }

                // If the captured element's presentation source changes, the handler releases
                // capture.
                PresentationSource.AddPresentationSourceChangedHandler(element, this.onPointerCaptureElementPresentationSourceChanged);

                // Captured is set before GotPointerCapture is raised, so handlers already see the
                // element as captured.
                this.Captured = element;
                var args = new PointerEventArgs(this, PointerEvents.GotPointerCaptureEvent, element);
                element.RaiseEvent(args);

                // On the next dispatcher pass the captured element becomes Target, wherever the
                // pointer is.
                InvalidateHitTest();
                return true;
            }
        }

        private readonly ValueChangedRoutedEventHandler<PresentationSource?> onPointerCaptureElementPresentationSourceChanged;

        private void OnPointerCaptureElementPresentationSourceChanged(object? sender, ValueChangedRoutedEventArgs<PresentationSource?> e)
        {
            _ = ReleaseCapture();
        }

        private bool ReleaseCapture()
        {
            VerifyAccess();

            // With nothing captured, this returns false and raises no events.
            if (this.Captured is null)
            {
                return false;
            }

            UIElement capturedElement = this.Captured;
            // Captured is cleared before LostPointerCapture is raised, so handlers see no capture
            // and may capture again.
            this.Captured = null;

            PresentationSource.RemovePresentationSourceChangedHandler(capturedElement, this.onPointerCaptureElementPresentationSourceChanged);

            var args = new PointerEventArgs(this, PointerEvents.LostPointerCaptureEvent, capturedElement);
            capturedElement.RaiseEvent(args);

            // Target stays the old captured element until the deferred hit test replays the point.
            InvalidateHitTest();
            return true;
        }

        protected void ProcessPointerEntered()
        {
            VerifyAccess();

            if (this.isEntered)
            {
                return;
            }

            // Only the flag is set: no events fire, and Target stays unset until the first move. A
            // repeated enter is ignored.
            this.isEntered = true;
        }

        internal protected void InvalidateHitTest()
        {
            VerifyAccess();

            // Example: three visual invalidations in one dispatcher turn set the flag once and
            // queue one callback; later calls are dropped until that callback runs.
            if (!this.isUpdateHitTestQueued)
            {
                this.isUpdateHitTestQueued = true;
                _ = Dispatcher.BeginInvoke(this.queuedUpdateHitTestCallback, DispatcherPriority.Normal);
            }
        }

        private void QueuedUpdateHitTest()
        {
            if (this.isUpdateHitTestQueued)
            {
                // The flag is cleared before the update, so invalidations raised during it queue a
                // fresh pass.
                this.isUpdateHitTestQueued = false;
                this.UpdateHitTest();
            }
        }

        internal protected void UpdateHitTest()
        {
            VerifyAccess();

            // Nothing is replayed before the first move or after an exit.
            if (this.isEntered && this.point.HasValue)
            {
                ProcessPointerMoved(this.point.Value);
            }
        }

        protected void ProcessPointerMovedIfChanged(PointerPoint point)
        {
            VerifyAccess();

            // A point identical to the stored one is dropped; the first point after creation
            // always passes because point is null.
            if (!this.point.HasValue || this.point.Value != point)
            {
                ProcessPointerMoved(point);
            }
        }

        protected void ProcessPointerMoved(PointerPoint newPoint)
        {
            // The single point serves as its own one-element intermediate list, which meets the
            // last-element rule; the temporary list is disposed when the call returns.
            using (var newIntermediatePoints = PooledNativeList<PointerPoint>.Get(1))
            {
                newIntermediatePoints.Add(newPoint);
                ProcessPointerMoved(newPoint, newIntermediatePoints);
            }
        }

        protected void ProcessPointerMoved(PointerPoint newPoint, IEnumerable<PointerPoint> newIntermediatePoints)
        {
            VerifyAccess();
            if (newIntermediatePoints is null) { throw new ArgumentNullException(nameof(newIntermediatePoints)); }

            // Converted before validation, so the sequence is enumerated only once.
            PooledNativeList<PointerPoint> newIntermediatePointsPool = newIntermediatePoints.ToPooledNativeList();

            if (newIntermediatePointsPool.Count == 0)
            {
                throw new ArgumentException($"{nameof(newIntermediatePoints)} must have at least 1 element", nameof(newIntermediatePoints));
            }

            PointerPoint lastIntermediatePoint = newIntermediatePointsPool.Last();

            // The intermediate path must end at newPoint; a mismatched tail throws, as does a call
            // made before an enter.
            if (!lastIntermediatePoint.Equals(newPoint))
            {
                throw new ArgumentException($"The last element of {nameof(newIntermediatePoints)} must be equal to {nameof(newPoint)}");
            }
            else if (!this.isEntered)
            {
                throw new InvalidOperationException("Cannot process PointerMoved without a PointerEntered");
            }

            PointerPoint? oldPoint = this.point;
            PooledNativeList<PointerPoint>? oldIntermediatePoints = this.intermediatePoints;

            // The new list is stored before the old one is disposed.
            this.intermediatePoints = newIntermediatePointsPool;
            this.point = newPoint;
            oldIntermediatePoints?.Dispose();

            UIElement? oldTarget = this.Target;
            UIElement? newTarget;

            // Capture overrides hit testing entirely.
            if (this.Captured is UIElement capturedElement)
            {
                newTarget = capturedElement;
            }
            else
            {
                Visual? newTargetVisual = this.PresentationSource.HitTest(newPoint.Position);
                // A hit on a non-UIElement visual resolves to its nearest UIElement ancestor; no
                // hit leaves the target null.
                newTarget = (newTargetVisual is UIElement te) ? te : ((newTargetVisual is null) ? null : newTargetVisual.TryFindVisualAncestor<UIElement>());
            }

            #pragma warning disable IDE0031 // Use null propagation
            // The old target is unsubscribed, then gets the bubbling exit event, then the direct
            // exit event.
            if (oldTarget is not null && newTarget != oldTarget)
            {
                PresentationSource.RemovePresentationSourceChangedHandler(oldTarget, this.onPointerOverElementPresentationSourceChanged);
                oldTarget.VisualInvalidated -= this.onPointerOverElementVisualInvalidated;

                var args1 = new PointerEventArgs(this, PointerEvents.PointerExitedBubbleEvent, oldTarget);
                oldTarget.RaiseEvent(args1);

                var args2 = new PointerEventArgs(this, PointerEvents.PointerExitedEvent, oldTarget);
                oldTarget.RaiseEvent(args2);
            }

            // The new target is subscribed, so a visual invalidation or a presentation-source
            // change on it schedules a deferred hit test.
            if (newTarget is not null && newTarget != oldTarget)
            {
                if (newTarget != oldTarget)
                {
                    PresentationSource.AddPresentationSourceChangedHandler(newTarget, this.onPointerOverElementPresentationSourceChanged);
                    newTarget.VisualInvalidated += this.onPointerOverElementVisualInvalidated;
                }

                var args1 = new PointerEventArgs(this, PointerEvents.PointerEnteredBubbleEvent, newTarget);
                newTarget.RaiseEvent(args1);

                var args2 = new PointerEventArgs(this, PointerEvents.PointerEnteredEvent, newTarget);
                newTarget.RaiseEvent(args2);
            }
            #pragma warning restore IDE0031 // Use null propagation

            this.targetPoint = null;
            // GetPoint reads the point just stored, so this position is in the new target's space.
            PointerPoint? newTargetPoint = (newTarget is null) ? null : this.GetPoint(newTarget);
            // Target changes only after the exit and enter events, so those handlers still see the
            // old Target, while move handlers see the new one.
            this.Target = newTarget;
            this.targetPoint = newTargetPoint;

            // Example: a replayed hit test with the same point and the same target raises no move
            // events. If layout changed so that a different element is hit, exit, enter and move
            // events all fire.
            if (newTarget is not null && (oldPoint != newPoint || newTarget != oldTarget))
            {
                var args1 = new PointerEventArgs(this, PointerEvents.PreviewPointerMovedEvent, newTarget);
                newTarget.RaiseEvent(args1);

                var args2 = new PointerEventArgs(this, PointerEvents.PointerMovedEvent, newTarget);
                newTarget.RaiseEvent(args2);
            }

            // The cursor is refreshed on every processed move, even when no events fire.
            this.PresentationSource.UpdateCursor();
        }

        private readonly VisualInvalidatedEventHandler onPointerOverElementVisualInvalidated;

        private void OnPointerOverElementVisualInvalidated(object? sender, VisualInvalidatedEventArgs e)
        {
            // A visual change in the element under the pointer schedules a fresh hit test.
            this.InvalidateHitTest();
        }

        private readonly ValueChangedRoutedEventHandler<PresentationSource?> onPointerOverElementPresentationSourceChanged;

        private void OnPointerOverElementPresentationSourceChanged(object? sender, ValueChangedRoutedEventArgs<PresentationSource?> e)
        {
            UIElement? capturedElement = this.Captured;

            // Capture is released only when the captured element has no presentation source left;
            // a hit test is scheduled in either case.
            if (capturedElement is not null
                && PresentationSource.FromVisual(capturedElement) is null)
            {
                _ = ReleaseCapture();
            }

            InvalidateHitTest();
        }

        protected void ProcessPointerPressed(PointerButton button)
        {
            VerifyAccess();

            if (!this.isEntered)
            {
                throw new InvalidOperationException("Cannot process PointerPressed without a PointerEntered");
            }

            // Pressing an already-pressed button is ignored and raises no events.
            if (this.buttonStates[(int)button] == PointerButtonState.Pressed)
            {
                 return;
            }

            // The state is updated before the events, so handlers reading button state through the
            // event args see Pressed.
            this.buttonStates[(int)button] = PointerButtonState.Pressed;

            UIElement? t = this.Target;

            // With no target, the state still changes but no events fire.
            if (t is not null)
            {
                var args1 = new PointerButtonEventArgs(this, PointerEvents.PreviewPointerPressedEvent, t, button);
                t.RaiseEvent(args1);

                var args2 = new PointerButtonEventArgs(this, PointerEvents.PointerPressedEvent, t, button);
                t.RaiseEvent(args2);
            }
        }

        protected void ProcessPointerReleased(PointerButton button)
        {
            VerifyAccess();

            if (!this.isEntered)
            {
                throw new InvalidOperationException("Cannot process PointerReleased without a PointerEntered");
            }

            // Releasing a button that is already released is ignored and raises no events.
            if (this.buttonStates[(int)button] == PointerButtonState.Released)
            {
                return;
            }

            // The state is updated before the events, so handlers see Released.
            this.buttonStates[(int)button] = PointerButtonState.Released;

            UIElement? t = this.Target;

            if (t is not null)
            {
                var args1 = new PointerButtonEventArgs(this, PointerEvents.PreviewPointerReleasedEvent, t, button);
                t.RaiseEvent(args1);

                var args2 = new PointerButtonEventArgs(this, PointerEvents.PointerReleasedEvent, t, button);
                t.RaiseEvent(args2);
            }
        }

        protected void ProcessPointerExited()
        {
            VerifyAccess();

            // Exit is refused while capture is held or any button is pressed; callers must release
            // those first.
            if (!this.isEntered)
            {
                throw new InvalidOperationException("Cannot process PointerExited without first having processed PointerEntered");
            }
            else if (this.Captured is not null)
            {
                throw new InvalidOperationException("Cannot process PointerExited while Captured is non-null");
            }
            else if (this.buttonStates.Any(mbs => mbs == PointerButtonState.Pressed))
            {
                throw new InvalidOperationException("Cannot process PointerExited while any button's state is Pressed");
            }

            // point and intermediatePoints keep their values; UpdateHitTest won't replay them
            // while isEntered is false.
            this.isEntered = false;

            UIElement? oldTarget = this.Target;

            if (oldTarget is not null)
            {
                PresentationSource.RemovePresentationSourceChangedHandler(oldTarget, this.onPointerOverElementPresentationSourceChanged);
                oldTarget.VisualInvalidated -= this.onPointerOverElementVisualInvalidated;

                var args1 = new PointerEventArgs(this, PointerEvents.PointerExitedBubbleEvent, oldTarget);
                oldTarget.RaiseEvent(args1);

                var args2 = new PointerEventArgs(this, PointerEvents.PointerExitedEvent, oldTarget);
                oldTarget.RaiseEvent(args2);
            }

            // Target is cleared after the exit events, so their handlers still see the old Target.
            this.targetPoint = null;
            this.Target = null;
        }
    }
}
