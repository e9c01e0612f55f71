/*
 * Wraps an IWICBitmapFrameDecode pointer and adds proxy state. ComObjectRefProxyHelper fills
 * innerRef and cleanupRef at construction through ref parameters, and Dispose runs the helper's
 * OnDispose on them ahead of the base disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICBitmapFrameDecodeProxy
    : WICBitmapFrameDecode
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapFrameDecodeProxy(IObjectRef? innerRef, IWICBitmapFrameDecode* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // The field must hold its value before Initialize reads this.proxyOptions. Otherwise the
        // helper would see the default options.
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
