/*
 * Builds an ITextLayoutProxy for an IObjectRef after casting it to ITextLayout. Any other kind of
 * object fails with InvalidCastException instead of yielding a proxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;

namespace PaintDotNet.DirectWrite.Proxies;

internal sealed class ITextLayoutProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ITextLayoutProxy((ITextLayout)objectRef, proxyOptions);
    }
}
