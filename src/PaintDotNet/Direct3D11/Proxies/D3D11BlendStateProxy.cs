/*
 * Wraps a native ID3D11BlendState pointer as a D3D11BlendState that also acts as an
 * IObjectRefProxy over another object reference. The constructor and Dispose both pass the
 * innerRef and cleanupRef fields by reference to ComObjectRefProxyHelper, together with the stored
 * options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11BlendStateProxy
    : D3D11BlendState
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11BlendStateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11BlendState* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is assigned before Initialize receives this, so ProxyOptions already returns the
        // passed options during that call.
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
