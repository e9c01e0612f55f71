/*
 * Creates an IPixelShaderResourceTexture2DProxy from an IObjectRef; the cast throws
 * InvalidCastException if the object is not an IPixelShaderResourceTexture2D.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTexture2DProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IPixelShaderResourceTexture2DProxy((IPixelShaderResourceTexture2D)objectRef, proxyOptions);
}
