/*
 * Wraps an ICompositionMatrixTransform3D in the ObjectRefProxy base and implements the same
 * interface, declaring only a constructor.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionMatrixTransform3D"/>
internal sealed class ICompositionMatrixTransform3DProxy
    : ObjectRefProxy<ICompositionMatrixTransform3D>,
    ICompositionMatrixTransform3D
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionMatrixTransform3DProxy(
        ICompositionMatrixTransform3D objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped 3D transform once the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
