using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Provides proxy functionality for <see cref="WICBitmapCodecInfo"/>.
/// </summary>
internal sealed unsafe class WICBitmapCodecInfoProxy
    : WICBitmapCodecInfo, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="WICBitmapCodecInfoProxy"/> class.
    /// </summary>
    /// <param name="innerRef">The <see cref="IObjectRef"/> source for this proxy.</param>
    /// <param name="pObject">The native WIC object wrapped by this proxy.</param>
    /// <param name="proxyOptions">The <see cref="ObjectRefProxyOptions"/> for this proxy instance.</param>
    public WICBitmapCodecInfoProxy(IObjectRef innerRef, IWICBitmapCodecInfo* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is assigned first, so ProxyOptions is already valid if the helper reads it through
        // this during Initialize.
        this.proxyOptions = proxyOptions;
        // The helper sets innerRef and may set cleanupRef; both fields are later passed by ref to
        // OnDispose, which releases them.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The inner and cleanup references are handled here, before base.Dispose. The base call
        // comes last so the wrapped native object outlives this step.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
