/*
 * Builds a GdiInteropRenderTargetProxy around an object reference that is expected to be an
 * IGdiInteropRenderTarget.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class GdiInteropRenderTargetProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IGdiInteropRenderTarget.
            return new GdiInteropRenderTargetProxy((IGdiInteropRenderTarget)objectRef, proxyOptions);
        }
    }
}
