/*
 * Exposes a managed IBlendTransform to Direct2D as a native COM object. Vtable pointers sit at the
 * start of this struct, and each native call enters through an UnmanagedCallersOnly entry point
 * that forwards to an instance method and from there to the managed object held in a GC handle.
 * Two vtables are kept: the main one, whose QueryInterface, AddRef and Release forward to the
 * controlling IUnknown, and an internal IUnknown that owns the reference count. Initialize must
 * run before any call. When the count falls to zero, FinalRelease disposes the object if asked,
 * returns the handle and frees the struct.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1BlendTransform, IBlendTransform>]
internal unsafe partial struct CD2D1BlendTransformCcw
    : ID2D1BlendTransform.Interface,
      ID2D1ConcreteTransform.Interface,
      ID2D1TransformNode.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IBlendTransform>,
      IComGetObject<IBlendTransform>
{
    /// <summary>
    /// All per-instance state; native callers use the struct's address as the interface pointer, so
    /// the layout of these fields is what they see.
    /// </summary>
    private GeneratedFields generatedFields;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint GetInputCount()
    {
        // The count comes from a shared helper in CD2D1TransformNodeCcw, which is handed this
        // wrapper by reference.
        return CD2D1TransformNodeCcw.GetInputCountImpl(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT SetOutputBuffer(D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
    {
        return CD2D1ConcreteTransformCcw.SetOutputBufferImpl(ref this, bufferPrecision, channelDepth);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(BOOL isCached)
    {
        CD2D1ConcreteTransformCcw.SetCachedImpl(ref this, isCached);
    }

    /// <summary>
    /// A void native method has no HRESULT to return, so any failure, a null pointer included, is
    /// caught and stored with ExceptionTunnel instead of escaping into the native caller.
    /// </summary>
    public void SetDescription(D2D1_BLEND_DESCRIPTION* description)
    {
        try
        {
            Validate.IsNotNull(description);
            
            // BitCast reinterprets the native struct's bytes as BlendDescription with no
            // field-by-field conversion, so the two types must match in size and layout.
            GetObject().Description = Unsafe.BitCast<D2D1_BLEND_DESCRIPTION, BlendDescription>(*description);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// The reverse of SetDescription: the managed description is reinterpreted into the caller's
    /// buffer; if anything throws first, the buffer is left unwritten and the exception is
    /// tunnelled.
    /// </summary>
    public void GetDescription(D2D1_BLEND_DESCRIPTION* description)
    {
        try
        {
            Validate.IsNotNull(description);
            
            *description = Unsafe.BitCast<BlendDescription, D2D1_BLEND_DESCRIPTION>(GetObject().Description);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// Runs when the module loads, registering the factory under the blend-transform IID together
    /// with the IIDs of its two base interfaces, whose methods occupy the front of the same vtable.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<ID2D1BlendTransform>();
        ReadOnlySpan<Guid> baseIids = [__uuidof<ID2D1ConcreteTransform>(), __uuidof<ID2D1TransformNode>()];
        ComObject.RegisterCcwFactory<CD2D1BlendTransformCcw, IBlendTransform>(iid, baseIids);
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1BlendTransformCcw>();

    /// <summary>
    /// Only field addresses are read, so the instance needs no initialization; the result is the
    /// byte distance from the struct start to vtblInternalIUnknown.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1BlendTransformCcw instance;
        Unsafe.SkipInit(out instance);
        return (byte*)&instance.generatedFields.vtblInternalIUnknown - (byte*)&instance;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1BlendTransformCcw* GetThisFromInternalIUnknownThis(CD2D1BlendTransformCcw* pInternalIUnknownThis)
    {
        // Callers of the internal IUnknown hold a pointer to the vtblInternalIUnknown field rather
        // than to the struct; subtracting the offset recovers the struct, e.g. with an offset of 8
        // a pointer p maps back to p - 8.
        return (CD2D1BlendTransformCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Must run on fresh memory before any native call; refCount starts at zero, so the first
    /// InternalAddRef brings it to 1.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IBlendTransform @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // With no aggregating outer object, the wrapper is its own controlling unknown, so the
        // public QueryInterface, AddRef and Release loop back into the Internal methods.
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A Normal handle keeps the managed object reachable while native code holds the
            // wrapper; if renting throws, the exception is tunnelled and its HResult returned.
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return S.S_OK;
    }

    private void FinalRelease()
    {
        // Disposal has to come before the handle is returned, because GetObject reads through that
        // handle.
        if (this.generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception ex)
            {
                // A throwing Dispose is escalated to a FailFastException rather than tunnelled.
                throw new FailFastException(ex);
            }
        }

        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        this.generatedFields.pUnkOuter = null;
        // Comes last because after this call the struct's own memory, generatedFields included, is
        // no longer valid.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1BlendTransformCcw* GetThis()
    {
        return (CD2D1BlendTransformCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBlendTransform GetObject()
    {
        return this.generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// Forwarded to the controlling unknown, so under aggregation the outer object decides identity
    /// and lifetime.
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
    /// Main-vtable entry: the interface pointer is the struct address, so pThis is used directly
    /// without an offset adjustment.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CD2D1BlendTransformCcw* pThis, Guid* riid, void** ppvObject)
    {
        return pThis->QueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CD2D1BlendTransformCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CD2D1BlendTransformCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetInputCount(CD2D1BlendTransformCcw* pThis)
    {
        return pThis->GetInputCount();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int SetOutputBuffer(CD2D1BlendTransformCcw* pThis, D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
    {
        return pThis->SetOutputBuffer(bufferPrecision, channelDepth);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetCached(CD2D1BlendTransformCcw* pThis, BOOL isCached)
    {
        pThis->SetCached(isCached);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetDescription(CD2D1BlendTransformCcw* pThis, D2D1_BLEND_DESCRIPTION* description)
    {
        pThis->SetDescription(description);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetDescription(CD2D1BlendTransformCcw* pThis, D2D1_BLEND_DESCRIPTION* description)
    {
        pThis->GetDescription(description);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref this.generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Interlocked keeps the count exact across threads, and only the release that lands on
        // zero runs FinalRelease; e.g. two releases from 2 give 1 and then 0, and only the second
        // one frees.
        int refCount = Interlocked.Decrement(ref this.generatedFields.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    /// <summary>
    /// Internal-vtable entries receive a pointer to vtblInternalIUnknown, so each one maps it back
    /// to the struct first.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CD2D1BlendTransformCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CD2D1BlendTransformCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CD2D1BlendTransformCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }

    /// <summary>
    /// Built once per type and shared by every instance; Initialize copies these pointers into each
    /// wrapper.
    /// </summary>
    private static readonly ID2D1BlendTransform.Vtbl<CD2D1BlendTransformCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1BlendTransformCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    private struct GeneratedFields
    {
        public ID2D1BlendTransform.Vtbl<CD2D1BlendTransformCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1BlendTransformCcw>* vtblInternalIUnknown;
        /// <summary>
        /// Either the aggregating outer IUnknown or this wrapper's own internal IUnknown;
        /// FinalRelease clears it.
        /// </summary>
        public IUnknown* pUnkOuter;
        public GCHandleT<IBlendTransform> objectHandle;
        /// <summary>
        /// When true, FinalRelease disposes the managed object through IDisposable.
        /// </summary>
        public bool disposeObject;
        public int refCount;
    }
}
