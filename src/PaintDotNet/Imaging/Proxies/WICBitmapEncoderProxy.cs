using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Provides proxy functionality for <see cref="WICBitmapEncoder"/>.
/// </summary>
internal sealed unsafe class WICBitmapEncoderProxy
    : WICBitmapEncoder, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="WICBitmapEncoderProxy"/> class.
    /// </summary>
    /// <param name="innerRef">The <see cref="IObjectRef"/> source for this proxy.</param>
    /// <param name="pObject">The native WIC object wrapped by this proxy.</param>
    /// <param name="proxyOptions">The <see cref="ObjectRefProxyOptions"/> for this proxy instance.</param>
    public WICBitmapEncoderProxy(IObjectRef innerRef, IWICBitmapEncoder* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is set before Initialize, so ProxyOptions already has its value if the helper reads
        // it from this.
        this.proxyOptions = proxyOptions;
        // The helper fills innerRef and may fill cleanupRef; OnDispose later takes these fields by
        // ref and releases them.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The proxy's references are handled first, while the encoder base is still alive.
        // base.Dispose follows to release the native encoder.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
