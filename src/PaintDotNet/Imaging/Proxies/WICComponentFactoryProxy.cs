/*
 * Wraps an IWICComponentFactory pointer with proxy state. ComObjectRefProxyHelper records the
 * inner and cleanup references through ref parameters at construction, and Dispose gives them back
 * to the helper ahead of the base disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICComponentFactoryProxy
    : WICComponentFactory
    , IObjectRefProxy
{
    /// <summary>
    /// This is filled by the helper through ref and exposed unchanged by InnerRef. It may be null,
    /// as its type allows.
    /// </summary>
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICComponentFactoryProxy(IObjectRef? innerRef, IWICComponentFactory* pObject, ObjectRefProxyOptions proxyOptions)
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
