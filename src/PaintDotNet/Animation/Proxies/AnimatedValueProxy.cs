/*
 * Forwards every member of an IAnimatedValue to the wrapped InnerRef, so callers can hold the
 * proxy in place of the object. Reads, the RawValue setter, AnimateRawValue and StopAnimation pass
 * straight through. The two events instead wrap each subscriber so that it sees the proxy, not the
 * inner object, as the sender. Each wrapper is handed to the base class along with a static
 * removal delegate, so a later remove can detach the matching wrapper when given only the client's
 * handler.
 */
#nullable enable

namespace PaintDotNet.Animation.Proxies;

internal class AnimatedValueProxy
    : ObjectRefProxyWithEvents<IAnimatedValue>
    , IAnimatedValue
{
    /// <summary>
    /// Created once and shared by every instance: it casts a stored inner handler back to the
    /// event's delegate type and unsubscribes it from the wrapped object, so the cast must match
    /// the handler type built in the RawValueChanged add accessor.
    /// </summary>
    private static readonly Action<IAnimatedValue, Delegate> removeRawValueChangedHandler = (innerRef, handler) =>
    {
        innerRef.RawValueChanged -= (ValueChangedEventHandler<double>)handler;
    };

    /// <summary>
    /// Same role for PropertyChanged; the cast must match the PropertyChangedEventHandler built in
    /// that event's add accessor.
    /// </summary>
    private static readonly Action<IAnimatedValue, Delegate> removePropertyChangedHandler = (innerRef, handler) =>
    {
        innerRef.PropertyChanged -= (PropertyChangedEventHandler)handler;
    };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public AnimatedValueProxy(IAnimatedValue objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    public bool IsAnimating
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.IsAnimating;
    }

    public double RawFinalValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.RawFinalValue;
    }

    public double RawPreviousValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.RawPreviousValue;
    }

    public double RawValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.RawValue;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => InnerRef.RawValue = value;
    }

    public event ValueChangedEventHandler<double> RawValueChanged
    {
        add
        {
            var clientHandler = value;

            // The wrapper drops the inner sender s and passes this instead, so a subscriber sees
            // the proxy it subscribed to as the sender; e is passed through unchanged.
            var innerHandler = new ValueChangedEventHandler<double>((s, e) => clientHandler(this, e));
            // The pairing is recorded because remove receives only the client handler, and a newly
            // built lambda would not equal this wrapper.
            AddEventHandler(clientHandler, innerHandler, removeRawValueChangedHandler);
            InnerRef.RawValueChanged += innerHandler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            RemoveEventHandler(value, removeRawValueChangedHandler);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AnimateRawValue(Action<IAnimationStoryboard, IAnimationVariable> storyboardInitAsync, double? rawFinalValue = null)
    {
        InnerRef.AnimateRawValue(storyboardInitAsync, rawFinalValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void StopAnimation()
    {
        InnerRef.StopAnimation();
    }

    public IDispatcher Dispatcher
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => InnerRef.Dispatcher;
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            var clientHandler = value;

            // Same wrapping as RawValueChanged: the sender becomes the proxy.
            var innerHandler = new PropertyChangedEventHandler((s, e) => clientHandler(this, e));
            AddEventHandler(clientHandler, innerHandler, removePropertyChangedHandler);
            InnerRef.PropertyChanged += innerHandler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            RemoveEventHandler(value, removePropertyChangedHandler);
        }
    }
}
