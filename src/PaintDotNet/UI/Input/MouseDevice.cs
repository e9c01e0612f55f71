/*
 * Tracks one pointer's state for a presentation source and turns enter, move, button and leave
 * notifications, fed in by a derived class through the protected Process methods, into routed
 * mouse events on UI elements. ProcessMouseEnter must come first; each ProcessMouseMove then
 * stores the position and intermediate points, picks the target (the captured element if there is
 * one, otherwise the hit-tested element or its nearest UIElement ancestor), raises leave and enter
 * events when the target changes, and then raises move events. Button down and up events go to the
 * current target, and ProcessMouseLeave clears the target. Capture changes, target invalidation
 * and presentation-source changes queue one deferred UpdateHitTest, which replays the last move so
 * the target is chosen again.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace PaintDotNet.UI.Input
{
    internal abstract class MouseDevice
        : InputDevice
    {
        /// <summary>
        /// Set by ProcessMouseEnter and cleared by ProcessMouseLeave; move, button and leave
        /// processing throw while it is false.
        /// </summary>
        private bool isMouseEntered;
        /// <summary>
        /// Last position given to ProcessMouseMove, in the composition target's coordinate space;
        /// null after an enter until the first move.
        /// </summary>
        private Point2Double? position;
        /// <summary>
        /// Set together with position, and its last element always equals position when both are
        /// non-null.
        /// </summary>
        private Point2Double[]? intermediatePoints;
        /// <summary>
        /// Indexed by casting MouseButton to int, with one entry for each of the two buttons that
        /// EnumerateMouseButtons reports.
        /// </summary>
        private MouseButtonState[] buttonStates;
        /// <summary>
        /// Lets InvalidateHitTest post at most one pending UpdateHitTest; UpdateHitTest clears it.
        /// </summary>
        private bool isProcessHitTestQueued;
        /// <summary>
        /// One delegate instance reused for every BeginInvoke of UpdateHitTest.
        /// </summary>
        private readonly Action updateHitTestDelegate;

        /// <summary>
        /// Read-only registration, so Captured can be written only through this key by the private
        /// setter.
        /// </summary>
        private static readonly DependencyPropertyKey CapturedPropertyKey =
            BasicProperty.RegisterReadOnly(nameof(Captured), typeof(UIElement), typeof(MouseDevice), new BasicPropertyMetadata((UIElement?)null));

        public static readonly DependencyProperty CapturedProperty = CapturedPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TargetPropertyKey =
            BasicProperty.RegisterReadOnly(nameof(Target), typeof(UIElement), typeof(MouseDevice), new BasicPropertyMetadata((UIElement?)null));

        public static readonly DependencyProperty TargetProperty = TargetPropertyKey.DependencyProperty;

        /// <summary>
        /// Position relative to Target, stored beside Target on each move and cleared on leave.
        /// </summary>
        private Point2Double? targetPosition;
        /// <summary>
        /// Handlers are kept in fields so that each Remove or unsubscribe passes the same instance
        /// that was added.
        /// </summary>
        private readonly ValueChangedRoutedEventHandler<PresentationSource?> onMouseOverElementPresentationSourceChanged;
        private readonly VisualInvalidatedEventHandler onMouseOverElementVisualInvalidated;
        private readonly ValueChangedRoutedEventHandler<PresentationSource?> onMouseCaptureElementPresentationSourceChanged;

        internal MouseDevice(PresentationSource presentationSource)
            : base(presentationSource)
        {
            this.onMouseOverElementPresentationSourceChanged = new ValueChangedRoutedEventHandler<PresentationSource?>(OnMouseOverElementPresentationSourceChanged);
            this.onMouseOverElementVisualInvalidated = new VisualInvalidatedEventHandler(OnMouseOverElementVisualInvalidated);
            this.onMouseCaptureElementPresentationSourceChanged = new ValueChangedRoutedEventHandler<PresentationSource?>(OnMouseCaptureElementPresentationSourceChanged);
            this.updateHitTestDelegate = new Action(UpdateHitTest);
            // Both buttons start released, so the first ProcessMouseDown for either one raises
            // events.
            this.buttonStates = new MouseButtonState[2] { MouseButtonState.Released, MouseButtonState.Released };
        }

        public bool IsMouseEntered => this.isMouseEntered;

        internal Point2Double? CurrentTargetPosition => this.position;

        /// <summary>
        /// Exposes the stored points without any transform; null whenever no move has been seen
        /// since the last enter.
        /// </summary>
        internal IReadOnlyList<Point2Double>? CurrentIntermediatePoints => this.intermediatePoints?.AsReadOnlyList();

        public MouseButtonState LeftButton => this.buttonStates[(int)MouseButton.Left];

        public MouseButtonState RightButton => this.buttonStates[(int)MouseButton.Right];

        public IEnumerable<MouseButton> EnumerateMouseButtons()
        {
            return new MouseButton[] { MouseButton.Left, MouseButton.Right };
        }

        public MouseButtonState GetMouseButtonState(MouseButton mouseButton)
        {
            VerifyAccess();

            // Only the two tracked buttons are valid indexes into buttonStates.
            if (mouseButton != MouseButton.Left && mouseButton != MouseButton.Right)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(mouseButton, nameof(mouseButton));
            }

            return this.buttonStates[(int)mouseButton];
        }

        public Point2Double GetPosition(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo, nameof(relativeTo));
            VerifyAccess();

            if (this.position is null)
            {
                throw new InvalidOperationException($"Cannot call {nameof(GetPosition)}() when {nameof(CurrentTargetPosition)} is null");
            }

            // Maps the stored position into relativeTo's space; if this matrix is a translation by
            // (-10,-20), a stored (15,25) becomes (5,5).
            Matrix3x2Double txToElement = PresentationSource.CompositionTarget.GetMatrixToVisual(relativeTo);
            return txToElement.Transform(this.position.GetValueOrDefault());
        }

        public Point2Double? TryGetPosition(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo, nameof(relativeTo));
            VerifyAccess();

            // Returns null instead of throwing before the first move after an enter.
            if (this.position is null)
            {
                return null;
            }

            return GetPosition(relativeTo);
        }

        public IReadOnlyList<Point2Double> GetIntermediatePoints(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo, nameof(relativeTo));
            VerifyAccess();

            if (this.intermediatePoints is null)
            {
                throw new InvalidOperationException($"Cannot call {nameof(GetIntermediatePoints)}() when {nameof(CurrentIntermediatePoints)} is null");
            }

            // The matrix is computed once and applied to each stored point, keeping their order,
            // so the last result is the transformed current position.
            Matrix3x2Double txToElement = PresentationSource.CompositionTarget.GetMatrixToVisual(relativeTo);

            return this.intermediatePoints
                .Select(pt => txToElement.Transform(pt))
                .AsReadOnlyList();
        }

        public IReadOnlyList<Point2Double>? TryGetIntermediatePoints(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo, nameof(relativeTo));
            VerifyAccess();

            if (this.intermediatePoints is null)
            {
                return null;
            }

            return GetIntermediatePoints(relativeTo);
        }

        public UIElement? Captured
        {
            get => (UIElement?)GetValue(CapturedProperty);
            private set => SetValue(CapturedPropertyKey, value);
        }

        public UIElement? Target
        {
            get => (UIElement?)GetValue(TargetProperty);
            private set => SetValue(TargetPropertyKey, value);
        }

        /// <summary>
        /// Returns true whenever element is non-null and accepted; a null element releases capture
        /// and returns ReleaseCapture's result.
        /// </summary>
        public bool Capture(UIElement? element)
        {
            VerifyAccess();

            if (element is null)
            {
                return ReleaseCapture();
            }

            PresentationSource? presentationSource = PresentationSource.FromVisual(element);

            // Capture is limited to elements of this device's own presentation source.
            if (PresentationSource != presentationSource)
            {
                throw new ArgumentException("element is from a different PresentationSource");
            }

            UIElement? oldCaptured = this.Captured;
            // Capturing the current element again raises no events.
            if (element == oldCaptured)
            {
                return true;
            }

            if (oldCaptured is not null)
            {
                // Releasing first makes the old element get LostMouseCapture before the new one
                // gets GotMouseCapture.
                ReleaseCapture();
            }

            // Lets capture be dropped automatically if the element moves to another presentation
            // source or is detached.
            PresentationSource.AddPresentationSourceChangedHandler(element, this.onMouseCaptureElementPresentationSourceChanged);
            this.Captured = element;
            element.RaiseEvent(new MouseEventArgs(this, Mouse.GotMouseCaptureEvent, element));
            // Queues a hit test so the replayed move routes the target to the captured element.
            InvalidateHitTest();

            return true;
        }

        private void OnMouseCaptureElementPresentationSourceChanged(object? sender, ValueChangedRoutedEventArgs<PresentationSource?> e)
        {
            // Any presentation-source change of the captured element ends the capture.
            ReleaseCapture();
        }

        private bool ReleaseCapture()
        {
            VerifyAccess();

            if (this.Captured is null)
            {
                // Returns false when nothing is captured, with no events raised.
                return false;
            }

            UIElement element = this.Captured;
            // Cleared before LostMouseCapture is raised, so its handlers already see Captured as
            // null.
            this.Captured = null;

            PresentationSource.RemovePresentationSourceChangedHandler(element, this.onMouseCaptureElementPresentationSourceChanged);
            element.RaiseEvent(new MouseEventArgs(this, Mouse.LostMouseCaptureEvent, element));
            InvalidateHitTest();

            return true;
        }

        /// <summary>
        /// Idempotent. Sets the flag and clears the stored position; the first ProcessMouseMove
        /// establishes the target.
        /// </summary>
        protected void ProcessMouseEnter()
        {
            VerifyAccess();

            if (this.isMouseEntered)
            {
                return;
            }

            // Clearing position makes UpdateHitTest do nothing and TryGetPosition return null
            // until the next move.
            this.position = null;
            this.intermediatePoints = null;
            this.isMouseEntered = true;
        }

        protected internal void InvalidateHitTest()
        {
            VerifyAccess();

            // Coalesces: any number of invalidations before the dispatcher runs produce a single
            // UpdateHitTest.
            if (!this.isProcessHitTestQueued)
            {
                this.isProcessHitTestQueued = true;
                Dispatcher.BeginInvoke(this.updateHitTestDelegate, DispatcherPriority.Normal);
            }
        }

        protected internal void UpdateHitTest()
        {
            VerifyAccess();

            // Cleared before replaying, so an invalidation raised during the replayed move queues
            // a new pass.
            this.isProcessHitTestQueued = false;

            // Replays the last position and points; intermediatePoints is non-null here because it
            // is always set with position. Move events are raised again even though the pointer
            // did not move.
            if (this.isMouseEntered && this.position is not null)
            {
                ProcessMouseMove(this.position.GetValueOrDefault(), (IEnumerable<Point2Double>)this.intermediatePoints!);
            }
        }

        protected void ProcessMouseMoveIfNewPosition(Point2Double position)
        {
            VerifyAccess();

            // Repeated positions are skipped; the first move after an enter always goes through
            // because position is then null.
            if (this.position != position)
            {
                ProcessMouseMove(position);
            }
        }

        protected void ProcessMouseMove(Point2Double newPosition)
        {
            // A one-point sequence whose only element is newPosition satisfies the last-element
            // rule.
            ProcessMouseMove(newPosition, EnumerableUtil.One(newPosition));
        }

        protected void ProcessMouseMove(Point2Double newPosition, IEnumerable<Point2Double> newIntermediatePoints)
        {
            VerifyAccess();

            if (newIntermediatePoints is null)
            {
                throw new ArgumentNullException(nameof(newIntermediatePoints));
            }

            // Materialized once so the checks below and the stored array use the same points.
            Point2Double[] newIntermediatePointsArray = newIntermediatePoints.ToArrayEx();

            if (newIntermediatePointsArray.Length == 0)
            {
                throw new ArgumentException($"{nameof(newIntermediatePoints)} must have at least 1 element", nameof(newIntermediatePoints));
            }

            // Example: points (1,1),(2,2),(3,3) with newPosition (3,3) pass; with newPosition
            // (4,4) this throws.
            if (!newIntermediatePointsArray.Last().Equals(newPosition))
            {
                throw new ArgumentException($"The last element of {nameof(newIntermediatePoints)} must be equal to {nameof(newPosition)}");
            }

            if (!this.isMouseEntered)
            {
                throw new InvalidOperationException("Cannot process MouseMove without a MouseEnter");
            }

            // State changes only after every argument and enter check has passed.
            this.intermediatePoints = newIntermediatePointsArray;
            this.position = newPosition;

            UIElement? localTarget = this.Target;
            UIElement? localCaptured = this.Captured;
            UIElement? newTarget;
            // Capture overrides hit testing, so the captured element stays the target wherever the
            // pointer is.
            if (localCaptured is not null)
            {
                newTarget = localCaptured;
            }
            else
            {
                Visual? hitVisual = this.PresentationSource.HitTest(newPosition);
                // A hit on a visual that is not a UIElement goes to its nearest UIElement
                // ancestor; with no such ancestor the target is null.
                newTarget = hitVisual is null
                    ? null
                    : (hitVisual as UIElement ?? hitVisual.TryFindVisualAncestor<UIElement>());
            }

            // The old target is unsubscribed and gets its leave events before the new target gets
            // enter events.
            if (localTarget is not null && newTarget != localTarget)
            {
                PresentationSource.RemovePresentationSourceChangedHandler(localTarget, this.onMouseOverElementPresentationSourceChanged);
                localTarget.VisualInvalidated -= this.onMouseOverElementVisualInvalidated;

                localTarget.RaiseEvent(new MouseEventArgs(this, Mouse.MouseLeaveBubbleEvent, (localTarget)));
                localTarget.RaiseEvent(new MouseEventArgs(this, Mouse.MouseLeaveEvent, (localTarget)));
            }

            if (newTarget is not null)
            {
                if (newTarget != localTarget)
                {
                    PresentationSource.AddPresentationSourceChangedHandler(newTarget, this.onMouseOverElementPresentationSourceChanged);
                    newTarget.VisualInvalidated += this.onMouseOverElementVisualInvalidated;

                    newTarget.RaiseEvent(new MouseEventArgs(this, Mouse.MouseEnterBubbleEvent, newTarget));
                    newTarget.RaiseEvent(new MouseEventArgs(this, Mouse.MouseEnterEvent, newTarget));
                }
            }

            // Reset before Target changes and reassigned after, so it always matches the new
            // Target.
            this.targetPosition = null;

            Point2Double? newTargetPosition = newTarget is not null
                ? GetPosition(newTarget)
                : null;

            // Target is assigned only after the leave and enter events, so handlers of those
            // events still read the previous Target.
            this.Target = newTarget;
            this.targetPosition = newTargetPosition;

#pragma warning disable IDE0031 // Use null propagation
            if (newTarget is not null)
            {
                // Preview then bubbling move events go to the target on every processed move,
                // whether or not the target changed.
                newTarget.RaiseEvent(new MouseEventArgs(this, Mouse.PreviewMouseMoveEvent, newTarget));
                newTarget.RaiseEvent(new MouseEventArgs(this, Mouse.MouseMoveEvent, newTarget));
            }
#pragma warning restore IDE0031 // Use null propagation

            // The cursor is refreshed after every move, including moves with no target.
            PresentationSource.UpdateCursor();
        }

        private void OnMouseOverElementVisualInvalidated(object? sender, VisualInvalidatedEventArgs e)
        {
            // A change to the target's visual can change what lies under the pointer, so the hit
            // test is redone.
            InvalidateHitTest();
        }

        private void OnMouseOverElementPresentationSourceChanged(object? sender, ValueChangedRoutedEventArgs<PresentationSource?> e)
        {
            UIElement? localCaptured = this.Captured;

            // Capture is released only when the captured element no longer has any presentation
            // source.
            if (localCaptured is not null && PresentationSource.FromVisual(localCaptured) is null)
            {
                ReleaseCapture();
            }

            InvalidateHitTest();
        }

        protected void ProcessMouseDown(MouseButton button)
        {
            VerifyAccess();

            if (!this.isMouseEntered)
            {
                throw new InvalidOperationException("Cannot process MouseDown without a MouseEnter");
            }

            // A repeated down for an already pressed button raises nothing.
            if (this.buttonStates[(int)button] == MouseButtonState.Pressed)
            {
                // No processing should occur if this button is already pressed
                return;
            }

            // State is updated before the events, so their handlers see the button as Pressed.
            this.buttonStates[(int)button] = MouseButtonState.Pressed;

            UIElement? localTarget = this.Target;

            if (localTarget is not null)
            {
                localTarget.RaiseEvent(new MouseButtonEventArgs(this, Mouse.PreviewMouseDownEvent, localTarget, button));
                // The events go to Target, which is the captured element after any move since
                // capture began.
                localTarget.RaiseEvent(new MouseButtonEventArgs(this, Mouse.MouseDownEvent, localTarget, button));
            }
        }

        protected void ProcessMouseUp(MouseButton button)
        {
            VerifyAccess();

            if (!this.isMouseEntered)
            {
                throw new InvalidOperationException("Cannot process MouseUp without a MouseEnter");
            }

            if (this.buttonStates[(int)button] == MouseButtonState.Released)
            {
                // No processing should occur if this button is already released
                return;
            }

            // State is updated before the events, so their handlers see the button as Released.
            this.buttonStates[(int)button] = MouseButtonState.Released;

            UIElement? localTarget = this.Target;

            if (localTarget is not null)
            {
                localTarget.RaiseEvent(new MouseButtonEventArgs(this, Mouse.PreviewMouseUpEvent, localTarget, button));
                localTarget.RaiseEvent(new MouseButtonEventArgs(this, Mouse.MouseUpEvent, localTarget, button));
            }
        }

        protected void ProcessMouseLeave()
        {
            VerifyAccess();

            // Leave requires a prior enter, no capture and both buttons released; each violation
            // throws before any state changes.
            if (!this.isMouseEntered)
            {
                throw new InvalidOperationException("Cannot process MouseLeave without first having processed MouseEnter");
            }

            if (this.Captured is not null)
            {
                throw new InvalidOperationException($"Cannot process MouseLeave while {nameof(Captured)} is non-null");
            }

            if (this.buttonStates.Any(mbs => mbs == MouseButtonState.Pressed))
            {
                throw new InvalidOperationException("Cannot process MouseLeave while any button's state is Pressed");
            }

            // Cleared first, so a pending UpdateHitTest does nothing; position stays until the
            // next enter clears it.
            this.isMouseEntered = false;
            
            UIElement? localTarget = this.Target;

            if (localTarget is not null)
            {
                // Mirrors the leave half of a target change in ProcessMouseMove: unsubscribe, then
                // raise the leave events.
                PresentationSource.RemovePresentationSourceChangedHandler(localTarget, this.onMouseOverElementPresentationSourceChanged);
                localTarget.VisualInvalidated -= this.onMouseOverElementVisualInvalidated;

                localTarget.RaiseEvent(new MouseEventArgs(this, Mouse.MouseLeaveBubbleEvent, localTarget));
                localTarget.RaiseEvent(new MouseEventArgs(this, Mouse.MouseLeaveEvent, localTarget));
            }

            this.targetPosition = null;

            this.Target = null;
        }
    }
}
