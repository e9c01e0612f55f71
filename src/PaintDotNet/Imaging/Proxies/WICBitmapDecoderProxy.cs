using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Provides proxy functionality for <see cref="WICBitmapDecoder"/>.
/// </summary>
internal sealed unsafe class WICBitmapDecoderProxy
    : WICBitmapDecoder, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="WICBitmapDecoderProxy"/> class.
    /// </summary>
    /// <param name="innerRef">The <see cref="IObjectRef"/> source for this proxy.</param>
    /// <param name="pObject">The native WIC object wrapped by this proxy.</param>
    /// <param name="proxyOptions">The <see cref="ObjectRefProxyOptions"/> for this proxy instance.</param>
    public WICBitmapDecoderProxy(IObjectRef innerRef, IWICBitmapDecoder* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is set before Initialize, so the options are already visible through ProxyOptions
        // if the helper reads them from this.
        this.proxyOptions = proxyOptions;
        // The helper populates innerRef and possibly cleanupRef; OnDispose takes the same fields
        // by ref when the proxy is disposed.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The proxy's references are handled first, while the decoder base is still undisposed.
        // base.Dispose runs last to release the native object.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
