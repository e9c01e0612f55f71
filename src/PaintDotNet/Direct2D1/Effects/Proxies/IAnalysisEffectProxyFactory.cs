/*
 * Creates an IAnalysisEffectProxy for an object reference by casting it to IAnalysisEffect and
 * passing the proxy options through.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IAnalysisEffectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // A reference that is not an IAnalysisEffect makes the cast throw before any proxy exists;
        // the proxy constructor then checks the wrapped object.
        return new IAnalysisEffectProxy((IAnalysisEffect)objectRef, proxyOptions);
    }
}
