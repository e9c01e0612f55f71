/*
 * Builds a GdiInteropProxy from an object reference, passing proxyOptions straight through.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class GdiInteropProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef does not implement IGdiInterop.
            return new GdiInteropProxy((IGdiInterop)objectRef, proxyOptions);
        }
    }
}
