/*
 * Creates an IPixelShaderResourceTextureInternalProxy from an IObjectRef; the cast throws
 * InvalidCastException if the object is not an IPixelShaderResourceTextureInternal.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTextureInternalProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IPixelShaderResourceTextureInternalProxy((IPixelShaderResourceTextureInternal)objectRef, proxyOptions);
}
