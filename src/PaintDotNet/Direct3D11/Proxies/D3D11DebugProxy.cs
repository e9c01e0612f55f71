/*
 * Presents a native ID3D11Debug pointer as a D3D11Debug that is also an IObjectRefProxy.
 * ComObjectRefProxyHelper sets up innerRef and cleanupRef when the proxy is built and is handed
 * them again when the proxy is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed unsafe class D3D11DebugProxy
    : D3D11Debug
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    /// <summary>
    /// This is kept apart from innerRef and passed by reference to both helper calls, so the helper
    /// can assign it at construction and read or change it at disposal.
    /// </summary>
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public D3D11DebugProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11Debug* pObject, ObjectRefProxyOptions proxyOptions)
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
        get => innerRef!;
    }

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
