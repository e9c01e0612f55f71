/*
 * Lets a native IUIAnimationInterpolator serve both as a UIAnimationInterpolator and as an
 * IObjectRefProxy. The base class receives the raw COM pointer. ComObjectRefProxyHelper fills
 * innerRef and cleanupRef through ref parameters at construction and handles them again on
 * dispose.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Animation.Proxies;

internal sealed unsafe class UIAnimationInterpolatorProxy : UIAnimationInterpolator, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public UIAnimationInterpolatorProxy(IObjectRef innerRef, IUIAnimationInterpolator* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // Assigned before Initialize, which is given this and could read ProxyOptions through it.
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // Helper cleanup runs before base.Dispose releases the native wrapper.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => this.innerRef;
    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
