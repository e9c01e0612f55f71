/*
 * Creates an untyped IIccBitmapSourceProxy. An objectRef lacking IIccBitmapSource fails the cast
 * with InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IIccBitmapSourceProxy((IIccBitmapSource) objectRef, proxyOptions);
    }
}
