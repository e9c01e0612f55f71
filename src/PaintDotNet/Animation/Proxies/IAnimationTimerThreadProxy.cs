/*
 * Wraps an IAnimationTimerThread, forwarding the interval, enabled flag and resolution option
 * after checking that the wrapper is not disposed. Tick subscriptions go through a per-add
 * forwarder that reports the wrapper as sender. The base class records each handler with its
 * forwarder and a static remover, and removal passes only the original handler.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationTimerThreadProxy
    : ObjectRefProxyWithEvents<IAnimationTimerThread>
    , IAnimationTimerThread
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTimerThreadProxy(IAnimationTimerThread objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped timer after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }

    public int IntervalMilliseconds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IntervalMilliseconds;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // No range check happens here, so the value reaches the wrapped timer unchanged.
            InnerRef.IntervalMilliseconds = value;
        }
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
            InnerRef.IsEnabled = value;
        }
    }

    public TimerThreadResolutionOption ResolutionOption
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ResolutionOption;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.ResolutionOption = value;
        }
    }

    public event TimerThreadTickEventHandler? Tick
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            if (value is null)
            {
                return;
            }

            // A new forwarder is made per add, so a handler added twice fires twice per tick. The
            // sender it sees is always this wrapper.
            var valueForwarder = new TimerThreadTickEventHandler((s, e) => value(this, e));


            AddEventHandler(value, valueForwarder, removeTickHandler);
            InnerRef.Tick += valueForwarder;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            RemoveEventHandler(
               value,
               removeTickHandler);
        }
    }

    /// <summary>
    /// This remover is shared across instances. It casts the delegate back to the tick handler type
    /// before unsubscribing it from the given timer.
    /// </summary>
    private static readonly Action<IAnimationTimerThread, Delegate> removeTickHandler = (innerRefT, handler) =>
    {
        innerRefT.Tick -= (TimerThreadTickEventHandler)handler;
    };
}
