using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Provides proxy functionality for <see cref="WICBitmap"/>.
/// </summary>
internal sealed unsafe class WICBitmapProxy
    : WICBitmap, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="WICBitmapProxy"/> class.
    /// </summary>
    /// <param name="innerRef">The <see cref="IObjectRef"/> source for this proxy.</param>
    /// <param name="pObject">The native WIC object wrapped by this proxy.</param>
    /// <param name="proxyOptions">The <see cref="ObjectRefProxyOptions"/> for this proxy instance.</param>
    public WICBitmapProxy(IObjectRef innerRef, IWICBitmap* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is assigned before the helper runs, so ProxyOptions already holds its value if the
        // helper reads it through this.
        this.proxyOptions = proxyOptions;
        // The helper fills innerRef and may set cleanupRef, which stays null otherwise; OnDispose
        // later receives both fields by ref.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The helper handles the inner and cleanup references while the base object is still live.
        // base.Dispose must run afterwards so the native pointer is released last.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
