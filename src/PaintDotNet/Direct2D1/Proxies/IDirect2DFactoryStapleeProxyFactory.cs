/*
 * Builds an IDirect2DFactoryStapleeProxy by casting a general object reference to
 * IDirect2DFactoryStaplee and passing it, along with the proxy options, to that proxy's
 * constructor.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDirect2DFactoryStapleeProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IDirect2DFactoryStapleeProxy((IDirect2DFactoryStaplee)objectRef, proxyOptions);
        }
    }
}
