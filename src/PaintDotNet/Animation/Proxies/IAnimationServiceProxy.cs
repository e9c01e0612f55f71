/*
 * Wraps an IAnimationService so that every query, state change, storyboard operation and
 * transition factory goes through the wrapper. Each member checks that the wrapper is not disposed
 * and then forwards to InnerRef with the arguments unchanged. Results, error infos and out values
 * come straight from the wrapped service and are not wrapped themselves. The one event,
 * StatusChanged, gets a per-add forwarder that reports the wrapper as sender. The base class
 * records that forwarder with a static remover so removal can find it from the caller's handler.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

namespace PaintDotNet.Animation.Proxies;

/// <summary>
/// The only state is what the base class holds. This covers the inner reference and the event
/// registrations made through AddEventHandler.
/// </summary>
internal sealed class IAnimationServiceProxy
    : ObjectRefProxyWithEvents<IAnimationService>
    , IAnimationService
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationServiceProxy(IAnimationService objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // This runs after the base constructor and checks the wrapped service, whereas the members
        // below check the wrapper.
        objectRef.VerifyNotDisposed();
    }

    public AnimationMode ServiceMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ServiceMode;
        }
    }

    public event ValueChangedEventHandler<AnimationManagerStatus>? StatusChanged
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // The disposal check runs before this, so even a null handler is checked. After the
            // check, null is silently ignored.
            if (value is null)
            {
                return;
            }

            // A fresh forwarder is made on each add, so the same handler added twice is called
            // twice per status change. The inner sender is replaced by this wrapper.
            var valueForwarder = new ValueChangedEventHandler<AnimationManagerStatus>(
                (s, e) => value(this, e));

            // The base is told about the handler, forwarder and remover before the wrapped
            // service's event is subscribed.
            AddEventHandler(value, valueForwarder, removeStatusChangedHandler);
            InnerRef.StatusChanged += valueForwarder;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // Only the caller's delegate is passed, with no null check. The base has to find the
            // matching forwarder from the pairing recorded in add.
            RemoveEventHandler(
                value,
                removeStatusChangedHandler);
        }
    }

    /// <summary>
    /// This remover is static and shared by all instances. It casts the delegate it is given back
    /// to the status handler type and unsubscribes it from that service.
    /// </summary>
    private static readonly Action<IAnimationService, Delegate> removeStatusChangedHandler =
        (innerRefT, handler) =>
        {
            innerRefT.StatusChanged -= (ValueChangedEventHandler<AnimationManagerStatus>)handler;
        };

    public AnimationMode InitialServiceMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.InitialServiceMode;
        }
    }

    public AnimationManagerStatus Status
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Status;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetManagerEventHandler(IAnimationManagerEventHandler handler)
    {
        VerifyNotDisposed();
        // The manager handler is passed as is, with no forwarder and no disposal bookkeeping,
        // unlike the event subscriptions.
        InnerRef.SetManagerEventHandler(handler);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryAbandonAllStoryboards()
    {
        VerifyNotDisposed();
        // Every Try method returns the wrapped service's InteropErrorInfo directly. This wrapper
        // neither inspects it nor turns it into an exception.
        return InnerRef.TryAbandonAllStoryboards();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable variable)
    {
        VerifyNotDisposed();
        // The out variable is assigned by the wrapped call and reaches the caller unwrapped,
        // together with the error info.
        return InnerRef.TryCreateAnimationVariable(initialValue, out variable);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard storyboard)
    {
        VerifyNotDisposed();
        return InnerRef.TryCreateStoryboard(out storyboard);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline)
    {
        VerifyNotDisposed();
        return InnerRef.TryFinishAllStoryboards(completionDeadline);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryPause()
    {
        VerifyNotDisposed();
        return InnerRef.TryPause();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryResume()
    {
        VerifyNotDisposed();
        return InnerRef.TryResume();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow)
    {
        VerifyNotDisposed();
        // The time used for scheduling is whatever the caller passes. Nothing here reads Time to
        // fill it in.
        return InnerRef.TryScheduleTransition(variable, transition, timeNow);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TrySetAnimationMode(AnimationMode mode)
    {
        VerifyNotDisposed();
        return InnerRef.TrySetAnimationMode(mode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryShutdown()
    {
        VerifyNotDisposed();
        return InnerRef.TryShutdown();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result)
    {
        VerifyNotDisposed();
        // The update result is written by the wrapped service's call. This wrapper adds no logic
        // before or after it.
        return InnerRef.TryUpdate(timeNow, out result);
    }

    public bool IsEnabled
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsEnabled;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Setting IsEnabled goes straight to the wrapped service after the wrapper's own
            // disposal check.
            InnerRef.IsEnabled = value;
        }
    }

    public AnimationSeconds Time
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Time;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateTransition(IAnimationInterpolator interpolator)
    {
        VerifyNotDisposed();
        // Every Create method returns the transition object made by the wrapped service. It is not
        // wrapped, and no arguments are validated here.
        return InnerRef.CreateTransition(interpolator);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateAccelerateDecelerateTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio)
    {
        VerifyNotDisposed();
        return InnerRef.CreateAccelerateDecelerateTransition(duration, finalValue, accelerationRatio, decelerationRatio);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateConstantTransition(AnimationSeconds duration)
    {
        VerifyNotDisposed();
        return InnerRef.CreateConstantTransition(duration);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateCubicTransition(AnimationSeconds duration, double finalValue, double finalVelocity)
    {
        VerifyNotDisposed();
        return InnerRef.CreateCubicTransition(duration, finalValue, finalVelocity);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateDiscreteTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold)
    {
        VerifyNotDisposed();
        return InnerRef.CreateDiscreteTransition(delay, finalValue, hold);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateInstantaneousTransition(double finalValue)
    {
        VerifyNotDisposed();
        return InnerRef.CreateInstantaneousTransition(finalValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue)
    {
        VerifyNotDisposed();
        return InnerRef.CreateLinearTransition(duration, finalValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue)
    {
        VerifyNotDisposed();
        return InnerRef.CreateLinearTransitionFromSpeed(speed, finalValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateParabolicTransitionFromAcceleration(double finalValue, double finalVelocity, double acceleration)
    {
        VerifyNotDisposed();
        return InnerRef.CreateParabolicTransitionFromAcceleration(finalValue, finalVelocity, acceleration);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateReversalTransition(AnimationSeconds duration)
    {
        VerifyNotDisposed();
        return InnerRef.CreateReversalTransition(duration);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateSinusoidalTransitionFromRange(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope)
    {
        VerifyNotDisposed();
        // All five arguments, including the range bounds and the slope, are forwarded untouched.
        // Any checks on them belong to the wrapped service.
        return InnerRef.CreateSinusoidalTransitionFromRange(duration, minimumValue, maximumValue, period, slope);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateSinusoidalTransitionFromVelocity(AnimationSeconds duration, AnimationSeconds period)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSinusoidalTransitionFromVelocity(duration, period);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateSmoothStopTransition(AnimationSeconds maximumDuration, double finalValue)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSmoothStopTransition(maximumDuration, finalValue);
    }
}
