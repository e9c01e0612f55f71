/*
 * Wraps a transform node and forwards its only member here, InputCount, to the wrapped instance.
 * The factory builds the wrapper by casting a generic object reference to ITransformNode, which
 * throws if the object does not implement that interface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class TransformNodeProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => 
            new TransformNodeProxy((ITransformNode)objectRef, proxyOptions);
    }

    public class TransformNodeProxy 
        : ObjectRefProxy<ITransformNode>,
          ITransformNode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TransformNodeProxy(ITransformNode objectRef, ObjectRefProxyOptions proxyOptions) 
            : base(objectRef, proxyOptions)
        {
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.InputCount;
        }
    }
}
