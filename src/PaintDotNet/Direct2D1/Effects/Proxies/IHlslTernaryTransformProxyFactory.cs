/*
 * Factory that casts an IObjectRef to IHlslTernaryTransform and wraps it in an
 * IHlslTernaryTransformProxy with the given proxy options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IHlslTernaryTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IHlslTernaryTransformProxy((IHlslTernaryTransform)objectRef, proxyOptions);
    }
}
