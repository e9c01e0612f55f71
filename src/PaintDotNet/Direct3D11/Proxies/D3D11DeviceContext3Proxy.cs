/*
 * Wraps a native ID3D11DeviceContext3 pointer as a D3D11DeviceContext3 that implements
 * IObjectRefProxy; one helper is handed both reference fields at construction and again on
 * disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11DeviceContext3Proxy
    : D3D11DeviceContext3
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;

    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11DeviceContext3Proxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID3D11DeviceContext3* pObject,
        ObjectRefProxyOptions proxyOptions
    )
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        // Passing the fields by ref lets the helper assign them directly.
        ComObjectRefProxyHelper.Initialize(
            this,
            innerRef,
            ref this.innerRef,
            proxyOptions,
            ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // Called before base.Dispose, so the helper sees both references while the base wrapper is
        // still intact.
        ComObjectRefProxyHelper.OnDispose(
            this,
            ref this.innerRef,
            this.proxyOptions,
            ref this.cleanupRef,
            disposing);

        base.Dispose(disposing);
    }
    
    public IObjectRef InnerRef => innerRef!;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
