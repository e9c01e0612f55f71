/*
 * Wraps IConcreteTransform refs. The sealed factory casts an IObjectRef and builds the proxy. The
 * proxy passes each setter and each InputCount read directly to InnerRef from the ObjectRefProxy
 * base. Nothing is cached, so these settings live only on the inner transform.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ConcreteTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A ref of any other type makes the cast throw InvalidCastException before any proxy
            // is created.
            return new ConcreteTransformProxy((IConcreteTransform)objectRef, proxyOptions);
        }
    }

    public class ConcreteTransformProxy
        : ObjectRefProxy<IConcreteTransform>,
        IConcreteTransform
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ConcreteTransformProxy(IConcreteTransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <inheritdoc cref="IConcreteTransform.SetCached(bool)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SetCached(bool isCached)
        {
            InnerRef.SetCached(isCached);
        }

        /// <inheritdoc cref="IConcreteTransform.SetOutputBuffer(BufferPrecision, ChannelDepth)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth)
        {
            // Both values are forwarded together with no checks here; any validation of the pair
            // happens on the inner transform.
            InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
        }

        /// <inheritdoc cref="ITransformNode.InputCount"/>
        public int InputCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // Read fresh from the inner transform on every access, so it always reflects that
                // transform's current count.
                return InnerRef.InputCount;
            }
        }
    }
}
