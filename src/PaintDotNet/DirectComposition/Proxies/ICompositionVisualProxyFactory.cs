/*
 * Turns an object reference into an ICompositionVisualProxy, handed back as the base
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
    internal sealed class ICompositionVisualProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException for a non-null reference lacking the
            // interface, and the proxy constructor checks that the wrapped object is not disposed.
            return new ICompositionVisualProxy(
                (ICompositionVisual)objectRef,
                proxyOptions);
        }
    }
}
