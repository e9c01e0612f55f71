/*
 * Wraps a native ID3D11DeviceContext1 pointer as a D3D11DeviceContext1 and as an IObjectRefProxy.
 * Both the constructor and Dispose hand innerRef and cleanupRef, by reference, to
 * ComObjectRefProxyHelper together with the stored options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11DeviceContext1Proxy
    : D3D11DeviceContext1
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11DeviceContext1Proxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DeviceContext1* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is set before Initialize receives this, so anything reading ProxyOptions from the
        // proxy during Initialize already sees the passed value.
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
