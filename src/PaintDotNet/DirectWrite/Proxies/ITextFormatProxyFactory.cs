/*
 * Builds an ITextFormatProxy for an IObjectRef after casting it to ITextFormat. Any other kind of
 * object fails with InvalidCastException before a proxy is made.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;

namespace PaintDotNet.DirectWrite.Proxies;

internal sealed class ITextFormatProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ITextFormatProxy((ITextFormat)objectRef, proxyOptions);
    }
}
