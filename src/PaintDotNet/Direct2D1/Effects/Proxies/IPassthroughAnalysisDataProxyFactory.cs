/*
 * Builds IPassthroughAnalysisDataProxy instances by casting the incoming IObjectRef to
 * IPassthroughAnalysisData, which throws InvalidCastException when the object does not implement
 * that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPassthroughAnalysisDataProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IPassthroughAnalysisDataProxy((IPassthroughAnalysisData)objectRef, proxyOptions);
}
