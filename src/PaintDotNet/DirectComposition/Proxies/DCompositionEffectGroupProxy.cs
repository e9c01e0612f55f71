using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.DirectComposition.Proxies;

/// <summary>
/// The DCompositionEffectGroup wrapper as a proxy of another reference: it holds the inner reference as the options
/// say, and releases it before the wrapper releases the native object.
/// </summary>
internal sealed unsafe class DCompositionEffectGroupProxy
    : DCompositionEffectGroup,
      IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public DCompositionEffectGroupProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDCompositionEffectGroup* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
    }

    public IObjectRef InnerRef => this.innerRef!;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
        base.Dispose(disposing);
    }
}
