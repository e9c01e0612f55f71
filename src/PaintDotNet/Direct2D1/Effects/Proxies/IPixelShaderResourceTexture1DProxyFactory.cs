/*
 * Creates an IPixelShaderResourceTexture1DProxy from an IObjectRef; the cast throws
 * InvalidCastException if the object is not an IPixelShaderResourceTexture1D.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTexture1DProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IPixelShaderResourceTexture1DProxy((IPixelShaderResourceTexture1D)objectRef, proxyOptions);
}
