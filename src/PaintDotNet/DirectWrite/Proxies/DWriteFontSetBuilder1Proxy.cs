/*
 * Wraps a native DirectWrite font set builder pointer as a proxy tied to another object reference,
 * with ComObjectRefProxyHelper handling the link at construction and at disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite.Proxies;

internal sealed class DWriteFontSetBuilder1Proxy
    : DWriteFontSetBuilder1
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;

    private readonly ObjectRefProxyOptions proxyOptions;

    public unsafe DWriteFontSetBuilder1Proxy(
        IObjectRef innerRef,
        IDWriteFontSetBuilder1* pObject,
        ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        // The options field is assigned before this call, and the helper also receives the options
        // and both reference fields by ref.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        // Runs after the helper has handled the proxy references, in both the disposing and
        // finalizing paths.
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef!;
    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
