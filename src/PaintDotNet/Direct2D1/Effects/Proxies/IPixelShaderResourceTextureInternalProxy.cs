/*
 * Wraps an IPixelShaderResourceTextureInternal so GetOrCreate first runs VerifyNotDisposed on the
 * proxy and then passes the effect context to InnerRef, the wrapped object from the base
 * ObjectRefProxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTextureInternalProxy
    : ObjectRefProxy<IPixelShaderResourceTextureInternal>,
        IPixelShaderResourceTextureInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPixelShaderResourceTextureInternalProxy(IPixelShaderResourceTextureInternal objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IResourceTexture GetOrCreate(IDeviceEffectContext effectContext)
    {
        // The IResourceTexture from InnerRef is returned as is; this method does not wrap it in a
        // proxy.
        this.VerifyNotDisposed();
        return InnerRef.GetOrCreate(effectContext);
    }
}
