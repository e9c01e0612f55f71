/*
 * Creates an ICompositionMatrixTransformProxy from an object reference, casting it to
 * ICompositionMatrixTransform.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionMatrixTransform"/>
internal sealed class ICompositionMatrixTransformProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // An object lacking that interface makes the cast throw InvalidCastException before any
        // proxy is built.
        return new ICompositionMatrixTransformProxy((ICompositionMatrixTransform)objectRef, proxyOptions);
    }
}
