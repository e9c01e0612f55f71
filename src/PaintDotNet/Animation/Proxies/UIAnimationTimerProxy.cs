/*
 * Lets a native IUIAnimationTimer serve both as a UIAnimationTimer and as an IObjectRefProxy. The
 * COM pointer is passed to the base class. ComObjectRefProxyHelper assigns innerRef and cleanupRef
 * through ref parameters during construction and handles them again on disposal.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Animation.Proxies;

internal sealed unsafe class UIAnimationTimerProxy : UIAnimationTimer, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public UIAnimationTimerProxy(IObjectRef innerRef, IUIAnimationTimer* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        // proxyOptions is set above so ProxyOptions is valid during this call.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // Runs the helper cleanup first, then base disposal of the timer.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => this.innerRef;
    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
