/*
 * Lets a native IUIAnimationStoryboard serve both as a UIAnimationStoryboard and as an
 * IObjectRefProxy. The base class holds the COM pointer. ComObjectRefProxyHelper fills innerRef
 * and cleanupRef by reference when constructed and deals with them again during Dispose.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Animation.Proxies;

internal sealed unsafe class UIAnimationStoryboardProxy : UIAnimationStoryboard, IObjectRefProxy
{
    private IObjectRef innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public UIAnimationStoryboardProxy(IObjectRef innerRef, IUIAnimationStoryboard* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        // The helper receives this, so proxyOptions is already set if it reads ProxyOptions.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // This helper call precedes base.Dispose, matching the other animation proxies.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }

    public IObjectRef InnerRef => this.innerRef;
    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
