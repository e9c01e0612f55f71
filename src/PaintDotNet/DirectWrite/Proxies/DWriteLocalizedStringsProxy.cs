/*
 * Wraps a native localized-strings pointer as a DWriteLocalizedStrings whose lifetime is tied to
 * innerRef. The constructor records the options and passes innerRef and cleanupRef to
 * ComObjectRefProxyHelper to fill; Dispose hands both back to the helper before the base class
 * disposes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Proxy for a set of localized strings; cleanup of the wrapped object is delegated to innerRef
/// through ComObjectRefProxyHelper.
/// </summary>
internal sealed class DWriteLocalizedStringsProxy
    : DWriteLocalizedStrings
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;

    private readonly ObjectRefProxyOptions proxyOptions;

    public unsafe DWriteLocalizedStringsProxy(
        IObjectRef innerRef,
        IDWriteLocalizedStrings* pObject,
        ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        // The helper receives the options as an argument and sets both reference fields by ref.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The field is nullable, but this getter returns it without a null check.
    /// </summary>
    public IObjectRef InnerRef => innerRef!;
    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
