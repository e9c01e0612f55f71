/*
 * Puts an animation transition factory behind a proxy, so that creating a transition checks the
 * proxy's disposed state before the wrapped factory is called. The factory class casts an untyped
 * object reference and builds the proxy around it.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationTransitionFactoryProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // This assert runs only in debug builds. In release, the cast below throws
        // InvalidCastException for a wrong type.
        Debug.Assert(objectRef is IAnimationTransitionFactory);
        return new IAnimationTransitionFactoryProxy((IAnimationTransitionFactory)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationTransitionFactoryProxy
    : ObjectRefProxy<IAnimationTransitionFactory>,
      IAnimationTransitionFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransitionFactoryProxy(IAnimationTransitionFactory objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped factory, not the proxy, at the moment of construction.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransition CreateTransition(IAnimationInterpolator interpolator)
    {
        // The interpolator is forwarded unchanged. The returned transition is whatever the wrapped
        // factory creates, and the proxy does not wrap it.
        VerifyNotDisposed();
        return InnerRef.CreateTransition(interpolator);
    }
}
