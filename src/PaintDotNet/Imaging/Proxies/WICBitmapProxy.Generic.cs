/*
 * Wraps an IWICBitmap pointer as a pixel-typed bitmap and adds proxy bookkeeping. Construction
 * first verifies through CheckSpeciesMatch that the bitmap fits TPixel, then lets
 * ComObjectRefProxyHelper record the inner and cleanup references by ref. Dispose hands those
 * references back to the helper before the base wrapper disposes.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICBitmapProxy<TPixel>
    : WICBitmap<TPixel>
    , IObjectRefProxy
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapProxy(IObjectRef? innerRef, IWICBitmap* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // A mismatch throws ArgumentException before any proxy state is set. Because Initialize
        // never runs, innerRef and cleanupRef stay null.
        if (!CheckSpeciesMatch(pObject))
        {
            throw new ArgumentException(nameof(pObject));
        }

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
