/*
 * Puts an animation transition library behind a proxy that declares nothing beyond its
 * constructor. The proxy only checks, at construction, that the wrapped library is not disposed.
 * The factory casts an untyped object reference and builds it.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationTransitionLibraryProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The assert exists only in debug builds. In release, the cast itself throws
        // InvalidCastException for a wrong type.
        Debug.Assert(objectRef is IAnimationTransitionLibrary);
        return new IAnimationTransitionLibraryProxy((IAnimationTransitionLibrary)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationTransitionLibraryProxy
    : ObjectRefProxy<IAnimationTransitionLibrary>,
      IAnimationTransitionLibrary
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationTransitionLibraryProxy(IAnimationTransitionLibrary objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This check on the wrapped library is the only disposal check this proxy class itself
        // performs.
        objectRef.VerifyNotDisposed();
    }
}
