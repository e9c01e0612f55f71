/*
 * Defines two proxies over an IWICBitmapSource pointer, one untyped and one typed by TPixel. Each
 * stores its options, lets ComObjectRefProxyHelper fill innerRef and cleanupRef through ref
 * parameters, and in Dispose calls the helper before base.Dispose. Only the generic one checks at
 * construction, through CheckSpeciesMatch, that the source fits TPixel.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICBitmapSourceProxy
    : WICBitmapSource
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapSourceProxy(IObjectRef? innerRef, IWICBitmapSource* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // The options are stored before Initialize, which reads this.proxyOptions. Reordering
        // would pass the default value.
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

internal sealed unsafe class WICBitmapSourceProxy<TPixel>
    : WICBitmapSource<TPixel>
    , IObjectRefProxy
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapSourceProxy(IObjectRef? innerRef, IWICBitmapSource* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // Validation happens after the base constructor has taken the pointer but before any proxy
        // state exists. On failure an ArgumentException carries the parameter name as its message,
        // and the reference fields remain null.
        if (!CheckSpeciesMatch(pObject))
        {
            throw new ArgumentException(nameof(pObject));
        }

        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, this.proxyOptions, ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The helper's cleanup precedes base.Dispose, with the disposing flag passed through
        // unchanged.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
