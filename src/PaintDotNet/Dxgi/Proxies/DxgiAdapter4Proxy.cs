using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Dxgi.Proxies;

/// <summary>
/// The DxgiAdapter4 wrapper as a proxy of another reference: it holds the inner reference as the options
/// say, and releases it before the wrapper releases the native object.
/// </summary>
internal sealed unsafe class DxgiAdapter4Proxy
    : DxgiAdapter4,
      IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public DxgiAdapter4Proxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDXGIAdapter4* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    public IObjectRef InnerRef => this.innerRef!;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }
}
