/*
 * Lets a native IUIAnimationManager serve both as a UIAnimationManager and as an IObjectRefProxy.
 * The raw COM pointer goes to the base class. ComObjectRefProxyHelper sets innerRef and cleanupRef
 * through ref parameters in the constructor and processes them again in Dispose.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Animation.Proxies;

internal sealed unsafe class UIAnimationManagerProxy : UIAnimationManager, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public UIAnimationManagerProxy(IObjectRef innerRef, IUIAnimationManager* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // Assigned first because Initialize is handed this along with the options.
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The proxy references are handled before the base class disposes.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => this.innerRef;
    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
