/*
 * Wraps an IAnimationInterpolator in a proxy that forwards every interface member to the wrapped
 * object. The factory is the entry point: it casts an IObjectRef to the interpolator interface and
 * builds the proxy with the given options. Each proxy member calls VerifyNotDisposed before
 * touching InnerRef, then reads, writes or calls through to the wrapped interpolator and returns
 * its result unchanged.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

/// <summary>
/// Overrides the base factory so that a wrapped interpolator gets a proxy typed to its own
/// interface.
/// </summary>
internal sealed class IAnimationInterpolatorProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Debug-only check; in release builds a wrong type shows up as an InvalidCastException on
        // the next line.
        Debug.Assert(objectRef is IAnimationInterpolator);
        return new IAnimationInterpolatorProxy((IAnimationInterpolator)objectRef, proxyOptions);
    }
}

/// <summary>
/// Implements IAnimationInterpolator itself, so the proxy can stand wherever an interpolator is
/// expected; the generic base exposes InnerRef as IAnimationInterpolator, so the forwarding members
/// need no casts.
/// </summary>
internal sealed class IAnimationInterpolatorProxy
    : ObjectRefProxy<IAnimationInterpolator>,
      IAnimationInterpolator
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationInterpolatorProxy(IAnimationInterpolator objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object, not this proxy, so a disposed interpolator is caught before
        // it is wrapped.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInitialValueAndVelocity(double initialValue, double initialVelocity)
    {
        // The disposal check comes before the forwarded call, so a disposed proxy never passes new
        // starting state to the inner interpolator.
        VerifyNotDisposed();
        InnerRef.SetInitialValueAndVelocity(initialValue, initialVelocity);
    }

    /// <inheritdoc/>
    public AnimationSeconds Duration
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Duration;
        }

        // The setter checks disposal just like the getter, so writes through a disposed proxy
        // cannot change the wrapped interpolator's duration.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Duration = value;
        }
    }

    /// <inheritdoc/>
    public double FinalValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FinalValue;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double InterpolateValue(AnimationSeconds offset)
    {
        // Value and velocity at one offset come from separate forwarded calls, each with its own
        // disposal check.
        VerifyNotDisposed();
        return InnerRef.InterpolateValue(offset);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double InterpolateVelocity(AnimationSeconds offset)
    {
        VerifyNotDisposed();
        return InnerRef.InterpolateVelocity(offset);
    }

    /// <inheritdoc/>
    public AnimationDependencies InitialValueDependencies
    {
        // The three dependency getters return whatever the wrapped interpolator reports, with no
        // caching, so each read reflects its current state.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.InitialValueDependencies;
        }
    }

    /// <inheritdoc/>
    public AnimationDependencies InitialVelocityDependencies
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.InitialVelocityDependencies;
        }
    }

    /// <inheritdoc/>
    public AnimationDependencies DurationDependencies
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DurationDependencies;
        }
    }
}
