/*
 * Puts an animation transition behind a proxy. Reading its duration and storyboard state, or
 * setting its initial value and velocity, each check the proxy's disposed state before forwarding
 * to the wrapped transition. The factory casts an untyped object reference and builds the proxy
 * around it.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationTransitionProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // This assert runs only in debug builds. In release, a wrong type raises
        // InvalidCastException at the cast.
        Debug.Assert(objectRef is IAnimationTransition);
        return new IAnimationTransitionProxy((IAnimationTransition) objectRef, proxyOptions);
    }
}

internal sealed class IAnimationTransitionProxy
    : ObjectRefProxy<IAnimationTransition>,
      IAnimationTransition
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransitionProxy(IAnimationTransition objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The transition being wrapped must not already be disposed when the proxy is created.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    public AnimationSeconds Duration
    {
        // Duration, IsDurationKnown and IsStoryboardActive are each read live from the wrapped
        // transition. The proxy keeps no copies.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Duration;
        }
    }

    /// <inheritdoc/>
    public bool IsDurationKnown
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsDurationKnown;
        }
    }

    /// <inheritdoc/>
    public bool IsStoryboardActive
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsStoryboardActive;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInitialValue(double value)
    {
        // The value is forwarded as given, with no range check by the proxy.
        VerifyNotDisposed();
        InnerRef.SetInitialValue(value);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInitialVelocity(double velocity)
    {
        // The velocity is forwarded unchanged, after the same disposal check as the other members.
        VerifyNotDisposed();
        InnerRef.SetInitialVelocity(velocity);
    }
}
