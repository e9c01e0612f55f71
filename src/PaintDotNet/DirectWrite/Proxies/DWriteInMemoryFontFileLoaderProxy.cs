using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Wraps a native DirectWrite in-memory font file loader pointer as a proxy linked to another
/// object reference, whose setup and cleanup go through ComObjectRefProxyHelper.
/// </summary>
internal sealed class DWriteInMemoryFontFileLoaderProxy
    : DWriteInMemoryFontFileLoader
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;

    /// <summary>
    /// Fixed at construction and exposed through ProxyOptions; the same value is given to the
    /// helper at both initialization and disposal.
    /// </summary>
    private readonly ObjectRefProxyOptions proxyOptions;

    public unsafe DWriteInMemoryFontFileLoaderProxy(
        IObjectRef innerRef,
        IDWriteInMemoryFontFileLoader* pObject,
        ObjectRefProxyOptions proxyOptions)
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

    /// <summary>
    /// Uses the null-forgiving operator without a check, so it returns whatever the helper left in
    /// the field.
    /// </summary>
    public IObjectRef InnerRef => innerRef!;
    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
