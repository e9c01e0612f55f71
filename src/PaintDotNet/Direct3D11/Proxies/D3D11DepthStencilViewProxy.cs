/*
 * Presents a native ID3D11DepthStencilView pointer as a D3D11DepthStencilView that also implements
 * IObjectRefProxy. ComObjectRefProxyHelper receives the proxy, both reference fields by ref, and
 * the options, first at construction and again at disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11DepthStencilViewProxy
    : D3D11DepthStencilView
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11DepthStencilViewProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DepthStencilView* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The helper is called with the same options as at construction, and base.Dispose runs
        // only after it returns.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef
    {
        get => innerRef!;
    }

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
