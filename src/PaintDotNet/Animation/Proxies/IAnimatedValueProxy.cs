/*
 * Wraps an IAnimatedValue<T> so that every property, method and event goes through the wrapper.
 * Each member first checks that the wrapper itself is not disposed, then forwards the call
 * unchanged to InnerRef. Events are the only members handled differently. Each subscription gets a
 * fresh forwarding delegate that reports the wrapper as sender, and the base class is handed the
 * pair along with a static remover for later detaching.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

namespace PaintDotNet.Animation.Proxies;

/// <summary>
/// Implements the interface by delegation. Callers see the wrapped value's values, raw values and
/// events, except that event senders are the wrapper.
/// </summary>
internal sealed class IAnimatedValueProxy<T>
    : ObjectRefProxyWithEvents<IAnimatedValue<T>>
    , IAnimatedValue<T>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimatedValueProxy(IAnimatedValue<T> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor, because the base initializer executes first. It
        // checks the wrapped object, while the accessors below check the wrapper.
        objectRef.VerifyNotDisposed();
    }

    public T FinalValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FinalValue;
        }
    }

    public T PreviousValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PreviousValue;
        }
    }

    public T Value
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Value = value;
        }
    }

    public event EventHandler<AnimatedValueChangedEventArgs<T>>? ValueChanged
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // The disposal check above comes first, so a null handler still goes through it. Past
            // that check, null is ignored and nothing is registered or subscribed.
            if (value is null)
            {
                return;
            }

            // A new forwarder is built on every add, so adding the same handler twice gives two
            // forwarders and two calls per change. The inner sender s is dropped and this is
            // passed instead.
            var valueForwarder = new EventHandler<AnimatedValueChangedEventArgs<T>>(
                (s, e) => value(this, e));

            // The original handler, its forwarder and the static remover go to the base before the
            // inner event is subscribed. The forwarder is not stored anywhere in this class.
            AddEventHandler(value, valueForwarder, removeValueChangedHandler);
            InnerRef.ValueChanged += valueForwarder;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // Only the caller's original delegate is passed, with no null check and no forwarder.
            // Detaching therefore relies on the pairing recorded by AddEventHandler in add.
            RemoveEventHandler(
                value,
                removeValueChangedHandler);
        }
    }

    /// <summary>
    /// This remover is static and shared by every wrapper of the same T. It unsubscribes the given
    /// delegate from the given inner object, cast to the handler type that add creates.
    /// </summary>
    private static readonly Action<IAnimatedValue<T>, Delegate> removeValueChangedHandler = (innerRefT, handler) =>
    {
        innerRefT.ValueChanged -= (EventHandler<AnimatedValueChangedEventArgs<T>>)handler;
    };

    /// <summary>
    /// The SmoothStop default applies only when calling through this class's own type. A call made
    /// through IAnimatedValue&lt;T&gt; uses the interface's default.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AnimateValueTo(T finalValue, AnimationSeconds duration, AnimationTransitionType transitionType = AnimationTransitionType.SmoothStop)
    {
        VerifyNotDisposed();
        InnerRef.AnimateValueTo(finalValue, duration, transitionType);
    }

    public bool IsAnimating
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsAnimating;
        }
    }

    public double RawFinalValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.RawFinalValue;
        }
    }

    public double RawPreviousValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.RawPreviousValue;
        }
    }

    public double RawValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.RawValue;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.RawValue = value;
        }
    }

    public object? Tag
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Tag;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Tag = value;
        }
    }

    public event EventHandler<AnimatedValueChangedEventArgs<double>>? RawValueChanged
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            if (value is null)
            {
                return;
            }

            // This is built per add, like the ValueChanged forwarder. The double-typed arguments
            // pass through as they are, and only the sender is replaced.
            var valueForwarder = new EventHandler<AnimatedValueChangedEventArgs<double>>(
                (s, e) => value(this, e));

            AddEventHandler(
                value,
                valueForwarder,
                removeRawValueChangedHandler);
            InnerRef.RawValueChanged += valueForwarder;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            RemoveEventHandler(
                value,
                removeRawValueChangedHandler);
        }
    }

    /// <summary>
    /// It is typed on the non-generic IAnimatedValue, where this lambda reaches RawValueChanged,
    /// rather than on IAnimatedValue&lt;T&gt;.
    /// </summary>
    private static readonly Action<IAnimatedValue, Delegate> removeRawValueChangedHandler = (innerRefT, handler) =>
    {
        innerRefT.RawValueChanged -= (EventHandler<AnimatedValueChangedEventArgs<double>>)handler;
    };

    /// <summary>
    /// The optional storyboard callback and the optional raw final value are passed through as
    /// given, including null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AnimateRawValue(Action<IAnimationStoryboard, IAnimationVariable>? storyboardInitAsync, double? rawFinalValue = null)
    {
        VerifyNotDisposed();
        InnerRef.AnimateRawValue(storyboardInitAsync, rawFinalValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void StopAnimation()
    {
        VerifyNotDisposed();
        InnerRef.StopAnimation();
    }

    public IDispatcher Dispatcher
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Dispatcher;
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            if (value is null)
            {
                return;
            }

            var valueForwarder = new System.ComponentModel.PropertyChangedEventHandler(
                (s, e) => value(this, e));

            AddEventHandler(value, valueForwarder, removePropertyChangedHandler);
            InnerRef.PropertyChanged += valueForwarder;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            RemoveEventHandler(
                value,
                removePropertyChangedHandler);
        }
    }

    /// <summary>
    /// It is typed on INotifyPropertyChanged, through which this lambda reaches PropertyChanged. It
    /// undoes subscriptions made by the PropertyChanged add accessor.
    /// </summary>
    private static readonly Action<System.ComponentModel.INotifyPropertyChanged, Delegate> removePropertyChangedHandler = (innerRefT, handler) =>
    {
        innerRefT.PropertyChanged -= (System.ComponentModel.PropertyChangedEventHandler)handler;
    };
}
