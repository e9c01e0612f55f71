/*
 * Turns an object reference into an ICompositionVisual2Proxy, handed back as the base
 * ObjectRefProxy type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices.Marshalling;
using PaintDotNet.Windows;
using TerraFX.Interop.Windows;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed class ICompositionVisual2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException for a non-null reference lacking the
            // interface, and the proxy constructor checks that the wrapped object is not disposed.
            return new ICompositionVisual2Proxy(
                (ICompositionVisual2)objectRef,
                proxyOptions);
        }
    }
}
