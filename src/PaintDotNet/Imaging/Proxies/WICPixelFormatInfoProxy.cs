/*
 * Gives a WICPixelFormatInfo the proxy role by pairing the native pointer with an inner object
 * ref. Setting up and releasing innerRef and cleanupRef is delegated to ComObjectRefProxyHelper
 * with the same proxy options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class WICPixelFormatInfoProxy
    : WICPixelFormatInfo
    , IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public unsafe WICPixelFormatInfoProxy(IObjectRef innerRef, IWICPixelFormatInfo* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        // The base constructor has already stored pObject, so the helper sees a fully built
        // wrapper.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    public IObjectRef InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;

    protected override void Dispose(bool disposing)
    {
        // The proxy references are handled before base.Dispose, while this object still holds its
        // native pointer.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose(disposing);
    }
}
