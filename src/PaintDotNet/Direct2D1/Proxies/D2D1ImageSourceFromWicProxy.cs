/*
 * Wraps a native WIC image source pointer as a full D2D1ImageSourceFromWic that also acts as a
 * proxy for an inner object reference. Construction and disposal both hand the inner and cleanup
 * references to ComObjectRefProxyHelper, together with the proxy options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed unsafe class D2D1ImageSourceFromWicProxy
    : D2D1ImageSourceFromWic,
      IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D2D1ImageSourceFromWicProxy(
        IObjectRef innerRef,
        ID2D1ImageSourceFromWic* pObject,
        ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        // The references are passed by ref so the helper can assign them; cleanupRef may remain
        // null.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    public IObjectRef InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }
}
