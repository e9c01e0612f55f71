/*
 * Defines two proxies over an IWICBitmapLock pointer, one untyped and one typed by TPixel. Both
 * store their options, let ComObjectRefProxyHelper fill innerRef and cleanupRef through ref
 * parameters, and on Dispose call the helper before the base wrapper disposes. The generic proxy
 * also rejects, at construction, a lock whose species CheckSpeciesMatch says does not fit TPixel.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

internal sealed unsafe class WICBitmapLockProxy
    : WICBitmapLock
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapLockProxy(IObjectRef? innerRef, IWICBitmapLock* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // This is set before Initialize because that call reads the field. With the order
        // reversed, the helper would receive default options.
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

internal sealed unsafe class WICBitmapLockProxy<TPixel>
    : WICBitmapLock<TPixel>
    , IObjectRefProxy
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICBitmapLockProxy(IObjectRef? innerRef, IWICBitmapLock* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // The base constructor has already taken pObject when this check runs. On a mismatch,
        // ArgumentException is thrown with the parameter name as its message, and Initialize is
        // never reached, so both reference fields keep their null defaults.
        if (!CheckSpeciesMatch(pObject))
        {
            throw new ArgumentException(nameof(pObject));
        }

        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, this.proxyOptions, ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // OnDispose runs while the base wrapper is still undisposed. base.Dispose comes last.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
