/*
 * Builds an IComputeTransformProxy from an untyped object reference for the generic proxy-factory
 * machinery.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IComputeTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the reference is not an IComputeTransform.
        return new IComputeTransformProxy((IComputeTransform)objectRef, proxyOptions);
    }
}
