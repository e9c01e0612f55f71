/*
 * Presents a native ID3D11Device pointer as a D3D11Device that is also an IObjectRefProxy.
 * ComObjectRefProxyHelper initializes innerRef and cleanupRef when the proxy is built and is given
 * them again, with the options, when it is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11DeviceProxy
    : D3D11Device
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11DeviceProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11Device* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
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
        // The ! suppresses only the nullable warning. The getter makes no disposal check and
        // returns innerRef as it currently stands.
        get => innerRef!;
    }

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
