/*
 * Wraps an IWICBitmapEncoderInfo pointer in the base WIC wrapper and adds proxy bookkeeping. The
 * constructor passes the incoming inner reference and the options to ComObjectRefProxyHelper,
 * which fills innerRef and cleanupRef through ref parameters. Dispose then calls the helper back
 * with the same fields.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICBitmapEncoderInfoProxy
    : WICBitmapEncoderInfo
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapEncoderInfoProxy(IObjectRef? innerRef, IWICBitmapEncoderInfo* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is assigned before Initialize because that call reads this.proxyOptions. Swapping
        // the two lines would pass the field's default value instead.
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
