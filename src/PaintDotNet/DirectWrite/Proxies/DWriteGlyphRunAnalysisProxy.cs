using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Wraps a native DirectWrite glyph run analysis pointer as a proxy bound to another object
/// reference; ComObjectRefProxyHelper sets up the binding in the constructor and undoes it in
/// Dispose.
/// </summary>
internal sealed class DWriteGlyphRunAnalysisProxy
    : DWriteGlyphRunAnalysis
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    /// <summary>
    /// Separate from innerRef; both fields are passed by ref to the helper, which owns their
    /// values.
    /// </summary>
    private IObjectRef? cleanupRef;

    private readonly ObjectRefProxyOptions proxyOptions;

    public unsafe DWriteGlyphRunAnalysisProxy(
        IObjectRef innerRef,
        IDWriteGlyphRunAnalysis* pObject,
        ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The disposing flag is forwarded, so the helper can tell an explicit Dispose from
        // finalization.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef!;
    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
