/*
 * Forwards every IAnimationService member to the wrapped object reference that the base
 * ObjectRefProxyWithEvents exposes as InnerRef. Properties, Try* operations and Create*Transition
 * factories pass their arguments and out results straight through. Events are handled differently:
 * each add accessor builds a wrapper lambda that re-raises the event with the proxy as sender. It
 * records that wrapper with the base class together with a static remover, then subscribes the
 * wrapper on the inner service. Each remove accessor hands the caller's handler and the same
 * remover back to the base class.
 */
#pragma warning disable format

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation.Proxies
{
    /// <summary>
    /// Keeps no state of its own; everything it reads or changes lives on the inner service or in
    /// the base class's event bookkeeping.
    /// </summary>
    internal class AnimationServiceProxy
        : ObjectRefProxyWithEvents<IAnimationService>, IAnimationService
    {
        /// <summary>
        /// Both arguments go unchanged to the base constructor, which owns the inner reference and
        /// the proxy options.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public AnimationServiceProxy(IAnimationService objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }


        /// <summary>
        /// Read live from the inner service on every access, so the value is never cached or stale
        /// relative to it.
        /// </summary>
        public AnimationManagerStatus Status
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Status;
        }

        public event ValueChangedEventHandler<AnimationManagerStatus> StatusChanged
        {
            add
            {
                // Subscribers receive the proxy as sender instead of the inner service object,
                // while the event args pass through untouched.
                ValueChangedEventHandler<AnimationManagerStatus> invokeHandler =
                    (s, e) => value(this, e);

                // The wrapper is registered with the base before it is attached to the inner
                // event. The remover lets the base detach it later from an IAnimationService,
                // given only the stored delegate.
                AddEventHandler(value, invokeHandler, removeStatusChangedHandler);

                // Only the wrapper is attached to the inner service, never the caller's delegate,
                // so the inner event never sees the original handler directly.
                InnerRef.StatusChanged += invokeHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove => RemoveEventHandler(value, removeStatusChangedHandler);
        }

        /// <summary>
        /// Static and shared by every proxy instance. It casts the untyped Delegate back to the
        /// event's concrete handler type before unsubscribing it from the given service.
        /// </summary>
        private static readonly Action<IAnimationService, Delegate> removeStatusChangedHandler =
            (innerRefT, handler) => innerRefT.StatusChanged -= (ValueChangedEventHandler<AnimationManagerStatus>)handler;

        /// <summary>
        /// Each Try* method adds no error handling of its own; the InteropErrorInfo from the inner
        /// service reaches the caller as it was returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryAbandonAllStoryboards() =>
            InnerRef.TryAbandonAllStoryboards();

        /// <summary>
        /// The out result is assigned directly by the inner call, so the caller gets the inner
        /// service's variable object itself, not a proxy around it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable result) =>
            InnerRef.TryCreateAnimationVariable(initialValue, out result);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard result) =>
            InnerRef.TryCreateStoryboard(out result);

        /// <summary>
        /// The deadline value is passed along without any checking or conversion here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline) =>
            InnerRef.TryFinishAllStoryboards(completionDeadline);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryPause() =>
            InnerRef.TryPause();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryResume() =>
            InnerRef.TryResume();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow) =>
            InnerRef.TryScheduleTransition(variable, transition, timeNow);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TrySetAnimationMode(AnimationMode mode) =>
            InnerRef.TrySetAnimationMode(mode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryShutdown() =>
            InnerRef.TryShutdown();

        /// <summary>
        /// Both the time argument and the out update result pass straight through, so the update
        /// runs entirely on the inner service.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result) =>
            InnerRef.TryUpdate(timeNow, out result);


        /// <summary>
        /// Reads and writes both go to the inner service, so setting this through the proxy changes
        /// the shared service's state for every other holder of it.
        /// </summary>
        public bool IsEnabled
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.IsEnabled;
    
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.IsEnabled = value;
        }

        /// <summary>
        /// Like Status, this is re-read from the inner service on each access.
        /// </summary>
        public AnimationSeconds Time
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Time;
        }

        public event EventHandler PostUpdate
        {
            add
            {
                // This follows the same wrap, register, then subscribe order as StatusChanged,
                // with the proxy substituted as sender.
                EventHandler invokeHandler = (s, e) => value(this, e);
                AddEventHandler(value, invokeHandler, removePostUpdateHandler);
                InnerRef.PostUpdate += invokeHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove => RemoveEventHandler(value, removePostUpdateHandler);
        }

        /// <summary>
        /// This is the PostUpdate counterpart of removeStatusChangedHandler, casting back to plain
        /// EventHandler.
        /// </summary>
        private static readonly Action<IAnimationService, Delegate> removePostUpdateHandler =
            (innerRefT, handler) => innerRefT.PostUpdate -= (EventHandler)handler;

        public event EventHandler PreUpdate
        {
            add
            {
                // This mirrors PostUpdate. Each add creates a fresh wrapper, so adding the same
                // handler twice produces two distinct wrappers on the inner event.
                EventHandler invokeHandler = (s, e) => value(this, e);
                AddEventHandler(value, invokeHandler, removePreUpdateHandler);
                InnerRef.PreUpdate += invokeHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove => RemoveEventHandler(value, removePreUpdateHandler);
        }

        /// <summary>
        /// This cast to EventHandler matches the wrapper type created in the PreUpdate add
        /// accessor.
        /// </summary>
        private static readonly Action<IAnimationService, Delegate> removePreUpdateHandler =
            (innerRefT, handler) => innerRefT.PreUpdate -= (EventHandler)handler;

        public event RenderingTooSlowEventHandler RenderingTooSlow
        {
            add
            {
                // The wrapper keeps the RenderingTooSlowEventHandler signature so the original
                // event args reach the subscriber unchanged.
                RenderingTooSlowEventHandler invokeHandler =
                    (s, e) => value(this, e);

                AddEventHandler(value, invokeHandler, removeRenderingTooSlowHandler);
                InnerRef.RenderingTooSlow += invokeHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove => RemoveEventHandler(value, removeRenderingTooSlowHandler);
        }

        /// <summary>
        /// This cast target must match the wrapper type built in the RenderingTooSlow add accessor,
        /// or the unsubscribe would fail.
        /// </summary>
        private static readonly Action<IAnimationService, Delegate> removeRenderingTooSlowHandler =
            (innerRefT, handler) => innerRefT.RenderingTooSlow -= (RenderingTooSlowEventHandler)handler;

        /// <summary>
        /// Transition factories return the inner service's transition objects directly, without
        /// wrapping them in proxies.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateTransition(IAnimationInterpolator interpolation) =>
            InnerRef.CreateTransition(interpolation);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateAccelerateDecelerateTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio) =>
            InnerRef.CreateAccelerateDecelerateTransition(duration, finalValue, accelerationRatio, decelerationRatio);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateConstantTransition(AnimationSeconds duration) =>
            InnerRef.CreateConstantTransition(duration);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateCubicTransition(AnimationSeconds duration, double finalValue, double finalVelocity) =>
            InnerRef.CreateCubicTransition(duration, finalValue, finalVelocity);

        /// <summary>
        /// The delay and hold durations, together with the final value, are forwarded in the same
        /// order to the inner factory.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateDiscreteTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold) =>
            InnerRef.CreateDiscreteTransition(delay, finalValue, hold);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateInstantaneousTransition(double finalValue) =>
            InnerRef.CreateInstantaneousTransition(finalValue);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue) =>
            InnerRef.CreateLinearTransition(duration, finalValue);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue) =>
            InnerRef.CreateLinearTransitionFromSpeed(speed, finalValue);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateParabolicTransitionFromAcceleration(double finalValue, double finalVelocity, double acceleration) =>
            InnerRef.CreateParabolicTransitionFromAcceleration(finalValue, finalVelocity, acceleration);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateReversalTransition(AnimationSeconds duration) =>
            InnerRef.CreateReversalTransition(duration);

        /// <summary>
        /// The range, period and slope arguments are passed through without validation; any checks
        /// on them are left to the inner service.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateSinusoidalTransitionFromRange(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope) =>
            InnerRef.CreateSinusoidalTransitionFromRange(duration, minimumValue, maximumValue, period, slope);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateSinusoidalTransitionFromVelocity(AnimationSeconds duration, AnimationSeconds period) =>
            InnerRef.CreateSinusoidalTransitionFromVelocity(duration, period);

        /// <summary>
        /// The last factory follows the same pattern, handing the maximum duration and final value
        /// straight to the inner service.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimationTransition CreateSmoothStopTransition(AnimationSeconds maximumDuration, double finalValue) =>
            InnerRef.CreateSmoothStopTransition(maximumDuration, finalValue);
    }
}
