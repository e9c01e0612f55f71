/*
 * Wraps twelve WIC interface pointers, each in a proxy class that derives from the matching
 * wrapper and also implements IObjectRefProxy. Every class follows one pattern: the constructor
 * hands the raw pointer to the base wrapper, records the options, then lets
 * ComObjectRefProxyHelper.Initialize fill innerRef and cleanupRef through ref parameters. Dispose
 * passes those same fields back to ComObjectRefProxyHelper.OnDispose before calling base.Dispose,
 * so the helper acts while the base wrapper is not yet disposed. The two properties expose the
 * stored inner reference and options through IObjectRefProxy.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Proxy over IWICMetadataHandlerInfo; the base wrapper receives the pointer, while this class adds
/// the IObjectRef bookkeeping.
/// </summary>
internal sealed unsafe class WICMetadataHandlerInfoProxy
    : WICMetadataHandlerInfo
    , IObjectRefProxy
{
    /// <summary>
    /// Nullable because the helper receives it by reference in both Initialize and OnDispose and
    /// may reassign it.
    /// </summary>
    private IObjectRef? innerRef;
    /// <summary>
    /// Read and written only by the helper, which fills it during construction and receives it
    /// again on dispose.
    /// </summary>
    private IObjectRef? cleanupRef;
    /// <summary>
    /// Readonly, so ProxyOptions reports the same value for the object's whole life, including
    /// after Dispose.
    /// </summary>
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICMetadataHandlerInfoProxy(IObjectRef innerRef, IWICMetadataHandlerInfo* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // Assigned before Initialize so the field already holds the options when the helper is
        // handed this.
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The disposing flag is forwarded so the helper can tell explicit disposal from
        // finalization.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICMetadataQueryReader, built and disposed exactly as the other proxies here.
/// </summary>
internal sealed unsafe class WICMetadataQueryReaderProxy
    : WICMetadataQueryReader
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICMetadataQueryReaderProxy(IObjectRef innerRef, IWICMetadataQueryReader* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        // innerRef and cleanupRef go in by ref, so the helper, not this constructor, decides what
        // the fields hold.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // Moving this call after base.Dispose would hand the helper a wrapper that is already
        // disposed.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICMetadataQueryWriter; only the interface type differs from its siblings.
/// </summary>
internal sealed unsafe class WICMetadataQueryWriterProxy
    : WICMetadataQueryWriter
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICMetadataQueryWriterProxy(IObjectRef innerRef, IWICMetadataQueryWriter* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // disposing is passed unchanged to both the helper and the base class, so both see the
        // same disposal mode.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICMetadataReader with the shared innerRef, cleanupRef and proxyOptions fields.
/// </summary>
internal sealed unsafe class WICMetadataReaderProxy
    : WICMetadataReader
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICMetadataReaderProxy(IObjectRef innerRef, IWICMetadataReader* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns whatever the helper last left in the field, which may be null.
    /// </summary>
    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICMetadataReaderInfo.
/// </summary>
internal sealed unsafe class WICMetadataReaderInfoProxy
    : WICMetadataReaderInfo
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICMetadataReaderInfoProxy(IObjectRef innerRef, IWICMetadataReaderInfo* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        // The innerRef argument is not stored directly; Initialize decides what lands in the
        // field.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICMetadataWriter.
/// </summary>
internal sealed unsafe class WICMetadataWriterProxy
    : WICMetadataWriter
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICMetadataWriterProxy(IObjectRef innerRef, IWICMetadataWriter* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The helper gets the cleanupRef it filled during construction, so both calls must use the
        // same field.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICMetadataWriterInfo.
/// </summary>
internal sealed unsafe class WICMetadataWriterInfoProxy
    : WICMetadataWriterInfo
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICMetadataWriterInfoProxy(IObjectRef innerRef, IWICMetadataWriterInfo* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // Stored here because OnDispose needs the same options that Initialize received.
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICPalette.
/// </summary>
internal sealed unsafe class WICPaletteProxy
    : WICPalette
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICPaletteProxy(IObjectRef innerRef, IWICPalette* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // The helper runs first while the base wrapper still holds its pointer state.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICPersistStream.
/// </summary>
internal sealed unsafe class WICPersistStreamProxy
    : WICPersistStream
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICPersistStreamProxy(IObjectRef innerRef, IWICPersistStream* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        // base(pObject) has already run, so the helper is handed a fully constructed wrapper.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICPixelFormatInfo2.
/// </summary>
internal sealed unsafe class WICPixelFormatInfo2Proxy
    : WICPixelFormatInfo2
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICPixelFormatInfo2Proxy(IObjectRef innerRef, IWICPixelFormatInfo2* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        // Initialize receives the options both as an argument and through this, which already has
        // them set.
        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICProgressiveLevelControl.
/// </summary>
internal sealed unsafe class WICProgressiveLevelControlProxy
    : WICProgressiveLevelControl
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICProgressiveLevelControlProxy(IObjectRef innerRef, IWICProgressiveLevelControl* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        // Readonly field, so this constructor is the only place the options can be set.
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}

/// <summary>
/// Proxy over IWICStreamProvider.
/// </summary>
internal sealed unsafe class WICStreamProviderProxy
    : WICStreamProvider
    , IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public WICStreamProviderProxy(IObjectRef innerRef, IWICStreamProvider* pObject, ObjectRefProxyOptions proxyOptions)
        : base(pObject)
    {
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose(bool disposing)
    {
        // Like every proxy here, it hands its fields to the helper before base.Dispose runs.
        ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// May read null, since the helper can reassign the field through its ref parameter.
    /// </summary>
    public IObjectRef? InnerRef => this.innerRef;

    public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
}
