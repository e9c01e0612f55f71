/*
 * Wraps an IWICBitmapFrameChainWriter pointer with proxy bookkeeping. The options are stored
 * first, then ComObjectRefProxyHelper.Initialize records the inner and cleanup references, and
 * Dispose passes them back to the helper before the base wrapper disposes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICBitmapFrameChainWriterProxy
    : WICBitmapFrameChainWriter
    , IObjectRefProxy
{
    /// <summary>
    /// Both reference fields are written only through the ref arguments given to
    /// ComObjectRefProxyHelper. This class never assigns them directly.
    /// </summary>
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapFrameChainWriterProxy(IObjectRef? innerRef, IWICBitmapFrameChainWriter* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, this.proxyOptions, ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
