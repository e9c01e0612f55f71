using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Wraps a native DirectWrite paint reader pointer as a proxy tied to another object reference,
/// delegating the link's setup and teardown to ComObjectRefProxyHelper.
/// </summary>
internal sealed class DWritePaintReaderProxy
    : DWritePaintReader
    , IObjectRefProxy
{
    /// <summary>
    /// Nullable because the helper sets and clears them through ref parameters rather than the
    /// constructor assigning them directly.
    /// </summary>
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;

    private readonly ObjectRefProxyOptions proxyOptions;

    public unsafe DWritePaintReaderProxy(
        IObjectRef innerRef,
        IDWritePaintReader* pObject,
        ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // Receives the same options as at construction, plus the disposing flag.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef!;
    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
