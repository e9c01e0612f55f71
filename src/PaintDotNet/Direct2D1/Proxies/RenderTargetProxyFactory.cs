/*
 * Builds a RenderTargetProxy from a general IObjectRef by casting it to IRenderTarget; the cast
 * throws InvalidCastException when objectRef is any other kind of object.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class RenderTargetProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new RenderTargetProxy((IRenderTarget)objectRef, proxyOptions);
        }
    }
}
