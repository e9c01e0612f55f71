/*
 * Proxy factory that wraps an IObjectRef in a FontMapProxy and passes the caller's proxy options
 * through unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectWrite.Proxies
{
    [SuppressMessage("Design", "CA1050:Declare types in namespaces", Justification = "Intentional")]
    internal sealed class FontMapProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast requires the reference to implement IFontMap; any other reference throws
            // InvalidCastException before a proxy is built.
            ObjectRefProxy result = new FontMapProxy((IFontMap)objectRef, proxyOptions);
            return result;
        }
    }
}
