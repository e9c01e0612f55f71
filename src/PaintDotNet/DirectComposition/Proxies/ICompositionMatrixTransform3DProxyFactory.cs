/*
 * Builds an ICompositionMatrixTransform3DProxy for an object reference after casting it to
 * ICompositionMatrixTransform3D.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionMatrixTransform3D"/>
internal sealed class ICompositionMatrixTransform3DProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // If the interface is missing, the cast throws InvalidCastException before any proxy is
        // built.
        return new ICompositionMatrixTransform3DProxy((ICompositionMatrixTransform3D)objectRef, proxyOptions);
    }
}
