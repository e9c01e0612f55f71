/*
 * Builds an IComputeInfoProxy from an untyped object reference by casting it to IComputeInfo.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IComputeInfoProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the reference is not an IComputeInfo.
        return new IComputeInfoProxy((IComputeInfo)objectRef, proxyOptions);
    }
}
