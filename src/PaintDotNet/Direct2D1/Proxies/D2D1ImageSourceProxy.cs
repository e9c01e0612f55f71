/*
 * Wraps a native image source pointer as a full D2D1ImageSource that also acts as a proxy for an
 * inner object reference. ComObjectRefProxyHelper sets up innerRef and cleanupRef from the proxy
 * options when the proxy is built, and handles them again on disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed unsafe class D2D1ImageSourceProxy
    : D2D1ImageSource,
      IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D2D1ImageSourceProxy(
        IObjectRef innerRef,
        ID2D1ImageSource* pObject,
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
        // The helper handles the proxy's references before base.Dispose runs.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }
}
