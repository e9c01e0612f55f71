/*
 * Exposes a managed IBorderTransform to Direct2D as a native COM object. Native calls arrive
 * through UnmanagedCallersOnly entry points that recover the struct from the interface pointer and
 * forward to instance methods. Those methods read or write the X and Y extend modes on the managed
 * object found through a GC handle. Identity and lifetime go through the controlling IUnknown,
 * which is an outer aggregating object or this wrapper's own internal IUnknown, whose atomic
 * reference count triggers FinalRelease at zero. Initialize must precede any call, and managed
 * exceptions are stored with ExceptionTunnel rather than allowed to unwind into native frames.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1BorderTransform, IBorderTransform>]
internal unsafe partial struct CD2D1BorderTransformCcw
    : ID2D1BorderTransform.Interface,
      ID2D1ConcreteTransform.Interface,
      ID2D1TransformNode.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IBorderTransform>,
      IComGetObject<IBorderTransform>
{
    /// <summary>
    /// Holds every per-instance value; the struct's address doubles as the native interface
    /// pointer.
    /// </summary>
    private GeneratedFields generatedFields;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint GetInputCount()
    {
        // Input count is supplied by the shared CD2D1TransformNodeCcw helper, which receives this
        // wrapper by reference.
        return CD2D1TransformNodeCcw.GetInputCountImpl(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT SetOutputBuffer(D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
    {
        // Output-buffer settings are passed to a helper in CD2D1ConcreteTransformCcw, and its
        // HRESULT is returned to the native caller unchanged.
        return CD2D1ConcreteTransformCcw.SetOutputBufferImpl(ref this, bufferPrecision, channelDepth);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(BOOL isCached)
    {
        CD2D1ConcreteTransformCcw.SetCachedImpl(ref this, isCached);
    }

    /// <summary>
    /// The native signature returns nothing, so a failure in the managed setter can only be
    /// reported through ExceptionTunnel.
    /// </summary>
    public void SetExtendModeX(D2D1_EXTEND_MODE extendMode)
    {
        try
        {
            // The enum cast is purely numeric and checks no range, so a value outside ExtendMode's
            // named members still reaches ExtendModeX unchanged.
            GetObject().ExtendModeX = (ExtendMode)extendMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetExtendModeY(D2D1_EXTEND_MODE extendMode)
    {
        try
        {
            GetObject().ExtendModeY = (ExtendMode)extendMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// The native caller expects a plain enum back, so the managed value is cast numerically and
    /// exceptions are caught here.
    /// </summary>
    public D2D1_EXTEND_MODE GetExtendModeX()
    {
        try
        {
            return (D2D1_EXTEND_MODE)GetObject().ExtendModeX;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // On failure the caller receives default, which is D2D1_EXTEND_MODE value 0 (clamp),
            // the same value a real clamp result gives; the actual error waits in ExceptionTunnel.
            return default;
        }
    }

    public D2D1_EXTEND_MODE GetExtendModeY()
    {
        try
        {
            return (D2D1_EXTEND_MODE)GetObject().ExtendModeY;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    /// <summary>
    /// Module initializer: registers the factory under the border-transform IID and lists the
    /// concrete-transform and transform-node IIDs as base interfaces served by the same vtable.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<ID2D1BorderTransform>();
        ReadOnlySpan<Guid> baseIids = [__uuidof<ID2D1ConcreteTransform>(), __uuidof<ID2D1TransformNode>()];
        ComObject.RegisterCcwFactory<CD2D1BorderTransformCcw, IBorderTransform>(iid, baseIids);
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1BorderTransformCcw>();

    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        // Measuring needs only addresses, so the uninitialized local is never read; the difference
        // is cached in offsetof_vtblInternalIUnknown.
        CD2D1BorderTransformCcw instance;
        Unsafe.SkipInit(out instance);
        return (byte*)&instance.generatedFields.vtblInternalIUnknown - (byte*)&instance;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1BorderTransformCcw* GetThisFromInternalIUnknownThis(CD2D1BorderTransformCcw* pInternalIUnknownThis)
    {
        // A pointer to the vtblInternalIUnknown field minus that field's offset gives the struct
        // start, e.g. an offset of 8 turns p into p - 8.
        return (CD2D1BorderTransformCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Sets both vtables and the controlling unknown before anything else; the count starts at 0
    /// until the first InternalAddRef.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IBorderTransform @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // No outer object means self-aggregation: public IUnknown calls are routed to the internal
        // IUnknown, which owns refCount.
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // The Normal handle pins the managed object's lifetime to the wrapper's; a failure to
            // rent is tunnelled and reported as its HResult.
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return S.S_OK;
    }

    /// <summary>
    /// Runs from InternalRelease when the count reaches zero and tears the wrapper down in
    /// dependency order.
    /// </summary>
    private void FinalRelease()
    {
        // Dispose goes first while objectHandle still resolves the object through GetObject.
        if (this.generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception ex)
            {
                // An exception from Dispose is not tunnelled but turned into a FailFastException.
                throw new FailFastException(ex);
            }
        }

        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        this.generatedFields.pUnkOuter = null;
        // Frees the struct itself, so no field may be touched after this call.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1BorderTransformCcw* GetThis()
    {
        return (CD2D1BorderTransformCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBorderTransform GetObject()
    {
        return this.generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// Uses the controlling unknown, letting an aggregating outer object answer interface queries
    /// for the whole.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return this.generatedFields.pUnkOuter->AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return this.generatedFields.pUnkOuter->Release();
    }

    /// <summary>
    /// Entry for the main vtable, whose pointer equals the struct address, so no adjustment is
    /// needed before calling the instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CD2D1BorderTransformCcw* pThis, Guid* riid, void** ppvObject)
    {
        return pThis->QueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CD2D1BorderTransformCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CD2D1BorderTransformCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetInputCount(CD2D1BorderTransformCcw* pThis)
    {
        return pThis->GetInputCount();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int SetOutputBuffer(CD2D1BorderTransformCcw* pThis, D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
    {
        return pThis->SetOutputBuffer(bufferPrecision, channelDepth);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetCached(CD2D1BorderTransformCcw* pThis, BOOL isCached)
    {
        pThis->SetCached(isCached);
    }

    /// <summary>
    /// Each extend-mode entry forwards the raw native enum, and any conversion happens in the
    /// instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetExtendModeX(CD2D1BorderTransformCcw* pThis, D2D1_EXTEND_MODE extendMode)
    {
        pThis->SetExtendModeX(extendMode);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetExtendModeY(CD2D1BorderTransformCcw* pThis, D2D1_EXTEND_MODE extendMode)
    {
        pThis->SetExtendModeY(extendMode);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D1_EXTEND_MODE GetExtendModeX(CD2D1BorderTransformCcw* pThis)
    {
        return pThis->GetExtendModeX();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D1_EXTEND_MODE GetExtendModeY(CD2D1BorderTransformCcw* pThis)
    {
        return pThis->GetExtendModeY();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref this.generatedFields.refCount);
    }

    /// <summary>
    /// The decrement is atomic, so concurrent releases each see a distinct result and only the one
    /// reaching 0 calls FinalRelease; a count of 1 released once frees the wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        int refCount = Interlocked.Decrement(ref this.generatedFields.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    /// <summary>
    /// These receive the internal IUnknown pointer, which is offset into the struct, and correct it
    /// with GetThisFromInternalIUnknownThis before use.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CD2D1BorderTransformCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CD2D1BorderTransformCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CD2D1BorderTransformCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }

    /// <summary>
    /// Static vtables shared by all instances and created once for the type.
    /// </summary>
    private static readonly ID2D1BorderTransform.Vtbl<CD2D1BorderTransformCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1BorderTransformCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    private struct GeneratedFields
    {
        public ID2D1BorderTransform.Vtbl<CD2D1BorderTransformCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1BorderTransformCcw>* vtblInternalIUnknown;
        /// <summary>
        /// Null after FinalRelease; otherwise the outer IUnknown or the wrapper's own internal
        /// IUnknown.
        /// </summary>
        public IUnknown* pUnkOuter;
        public GCHandleT<IBorderTransform> objectHandle;
        /// <summary>
        /// Tells FinalRelease whether the wrapper disposes the managed object as an IDisposable.
        /// </summary>
        public bool disposeObject;
        public int refCount;
    }
}
