/*
 * Wraps a native DirectWrite font set pointer as a proxy linked to another object reference;
 * setting up and tearing down that link is delegated to ComObjectRefProxyHelper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite.Proxies;

internal sealed class DWriteFontSet1Proxy
    : DWriteFontSet1
    , IObjectRefProxy
{
    /// <summary>
    /// Passed by ref to the helper, which can assign or clear them during construction and
    /// disposal.
    /// </summary>
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;

    private readonly ObjectRefProxyOptions proxyOptions;

    public unsafe DWriteFontSet1Proxy(
        IObjectRef innerRef,
        IDWriteFontSet1* pObject,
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
    /// The null-forgiving operator only suppresses the nullable warning; nothing here checks that
    /// the field is set.
    /// </summary>
    public IObjectRef InnerRef => innerRef!;
    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
