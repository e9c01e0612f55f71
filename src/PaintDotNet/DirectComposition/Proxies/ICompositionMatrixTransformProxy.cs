/*
 * Wraps an ICompositionMatrixTransform in the ObjectRefProxy base under the same interface, and
 * adds nothing but a constructor.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionMatrixTransform"/>
internal sealed class ICompositionMatrixTransformProxy
    : ObjectRefProxy<ICompositionMatrixTransform>,
    ICompositionMatrixTransform
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionMatrixTransformProxy(
        ICompositionMatrixTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped transform after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
