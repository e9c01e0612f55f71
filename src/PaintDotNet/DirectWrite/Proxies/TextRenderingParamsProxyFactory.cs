/*
 * Builds a TextRenderingParamsProxy from an object reference, passing proxyOptions through.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class TextRenderingParamsProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef does not implement
            // ITextRenderingParams.
            return new TextRenderingParamsProxy((ITextRenderingParams)objectRef, proxyOptions);
        }
    }
}
