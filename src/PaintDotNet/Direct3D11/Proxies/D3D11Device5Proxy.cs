/*
 * Exposes a native ID3D11Device5 pointer through D3D11Device5 while implementing IObjectRefProxy.
 * Construction and disposal pass innerRef and cleanupRef by reference to ComObjectRefProxyHelper,
 * along with the options kept in the readonly field.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11Device5Proxy
    : D3D11Device5
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11Device5Proxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11Device5* pObject, ObjectRefProxyOptions proxyOptions)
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
        // The ! only silences the nullable warning. The getter does no disposal check and returns
        // the field unchanged.
        get => innerRef!;
    }

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
