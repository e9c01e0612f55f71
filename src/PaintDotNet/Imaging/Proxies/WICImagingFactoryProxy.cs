/*
 * Wraps a WIC imaging factory so it also acts as a proxy over another object reference, handing
 * setup and teardown of that link to ComObjectRefProxyHelper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICImagingFactoryProxy
    : WICImagingFactory
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICImagingFactoryProxy(IObjectRef innerRef,
        IWICImagingFactory2* pObject,
        ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        // proxyOptions is stored before the helper runs, and the helper fills innerRef and
        // cleanupRef by ref.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    public IObjectRef InnerRef => this.innerRef!;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

    protected override void Dispose(bool disposing)
    {
        // The helper undoes the proxy link with the same disposing flag before base.Dispose runs.
        ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose(disposing);
    }
}
