/*
 * Puts an animation timer behind a proxy, so that reading or setting IsEnabled and reading Time
 * each check the proxy's disposed state before touching the wrapped timer. The factory casts an
 * untyped object reference and builds the proxy around it.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationTimerProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // This assert is debug-only. In release, a wrong type fails at the cast with
        // InvalidCastException.
        Debug.Assert(objectRef is IAnimationTimer);
        return new IAnimationTimerProxy((IAnimationTimer)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationTimerProxy
    : ObjectRefProxy<IAnimationTimer>,
      IAnimationTimer
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTimerProxy(IAnimationTimer objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped timer must still be live when the proxy is built.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    public bool IsEnabled
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsEnabled;
        }
        // The setter performs the same disposal check as the getter, so enabling or disabling
        // through a disposed proxy never reaches the wrapped timer.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.IsEnabled = value;
        }
    }

    /// <inheritdoc/>
    public AnimationSeconds Time
    {
        // Time is read from the wrapped timer on each access and is never stored in the proxy.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Time;
        }
    }
}
