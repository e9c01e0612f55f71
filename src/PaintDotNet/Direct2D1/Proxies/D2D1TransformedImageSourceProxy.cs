/*
 * Wraps a native transformed image source pointer as a full D2D1TransformedImageSource that is
 * also a proxy for an inner object reference. ComObjectRefProxyHelper fills innerRef and
 * cleanupRef from the proxy options at construction and handles them on disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed unsafe class D2D1TransformedImageSourceProxy
    : D2D1TransformedImageSource,
      IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D2D1TransformedImageSourceProxy(
        IObjectRef innerRef,
        ID2D1TransformedImageSource* pObject,
        ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    public IObjectRef InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

    protected override void Dispose(bool disposing)
    {
        // The proxy's references are handled before the base class disposes.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }
}
