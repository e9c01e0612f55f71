using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Provides proxy functionality for <see cref="WICBitmapDecoderInfo"/>.
/// </summary>
internal sealed unsafe class WICBitmapDecoderInfoProxy
    : WICBitmapDecoderInfo, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="WICBitmapDecoderInfoProxy"/> class.
    /// </summary>
    /// <param name="innerRef">The <see cref="IObjectRef"/> source for this proxy.</param>
    /// <param name="pObject">The native WIC object wrapped by this proxy.</param>
    /// <param name="proxyOptions">The <see cref="ObjectRefProxyOptions"/> for this proxy instance.</param>
    public WICBitmapDecoderInfoProxy(IObjectRef innerRef, IWICBitmapDecoderInfo* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is assigned ahead of the helper call, so ProxyOptions already returns the right
        // value if Initialize reads it through this.
        this.proxyOptions = proxyOptions;
        // The helper assigns innerRef and may assign cleanupRef; OnDispose later receives both by
        // ref so it can release and clear them.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The inner and cleanup references are handled before the base object disposes. Keep
        // base.Dispose last so the native pointer goes away after them.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
