/*
 * Wraps a native ID3D11DepthStencilState pointer as a D3D11DepthStencilState and as an
 * IObjectRefProxy. Both construction and Dispose route the innerRef and cleanupRef fields, by
 * reference, through ComObjectRefProxyHelper with the stored options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11DepthStencilStateProxy
    : D3D11DepthStencilState
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11DepthStencilStateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DepthStencilState* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // The field is set before Initialize is given this, so ProxyOptions read through the proxy
        // during Initialize is already valid.
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef
    {
        get => innerRef!;
    }

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
