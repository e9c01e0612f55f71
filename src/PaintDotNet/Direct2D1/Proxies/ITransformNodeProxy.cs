/*
 * Forwards InputCount to the wrapped ITransformNode, checking for disposal first.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ITransformNodeProxy
        : ObjectRefProxy<ITransformNode>,
          ITransformNode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformNodeProxy(ITransformNode objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Tests the wrapped node at construction. Later calls test the proxy instead.
            objectRef.VerifyNotDisposed();
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.InputCount;
            }
        }
    }
}
