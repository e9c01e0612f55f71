/*
 * Exposes a native ID3D11ComputeShader pointer through D3D11ComputeShader while also implementing
 * IObjectRefProxy. Setup and teardown are delegated to ComObjectRefProxyHelper, which receives the
 * proxy, its two reference fields by ref, and the options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11ComputeShaderProxy
    : D3D11ComputeShader
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11ComputeShaderProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11ComputeShader* pObject, ObjectRefProxyOptions proxyOptions)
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
        // The ! only silences the nullable warning. The getter returns the field as it stands,
        // with no disposal check.
        get => innerRef!;
    }

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
