using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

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
}
