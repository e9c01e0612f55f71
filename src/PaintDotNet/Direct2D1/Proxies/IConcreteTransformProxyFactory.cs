/*
 * Builds an IConcreteTransformProxy from an untyped object reference for the generic proxy-factory
 * machinery.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IConcreteTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the reference is not an IConcreteTransform.
        return new IConcreteTransformProxy((IConcreteTransform)objectRef, proxyOptions);
    }
}
