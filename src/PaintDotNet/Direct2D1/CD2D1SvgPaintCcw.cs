/*
 * Exposes a managed ISvgPaint object to native Direct2D callers as an ID2D1SvgPaint COM object. A
 * module initializer registers a factory for this struct under the ID2D1SvgPaint IID plus two more
 * IIDs. Initialize fills in the shared vtables, the outer unknown and a pooled GC handle to the
 * wrapped object. Native calls enter through the UnmanagedCallersOnly static thunks, which forward
 * to instance methods that read or write the wrapped object's properties and turn exceptions into
 * ExceptionTunnel entries. The public IUnknown methods defer to pUnkOuter, while a second,
 * internal IUnknown vtable owns the real reference count that ends in FinalRelease.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A COM Callable Wrapper (CCW) that wraps a managed <see cref="ISvgPaint"/>
/// implementation and makes it COM callable.
/// </summary>
/// <remarks>This class implements <see cref="ID2D1SvgPaint"/> and wraps a <see cref="ISvgPaint"/>.</remarks>
[ComCallableWrapperImpl<ID2D1SvgPaint, ISvgPaint>]
internal unsafe partial struct CD2D1SvgPaintCcw
    : ID2D1SvgPaint.Interface,
      ID2D1SvgAttribute.Interface,
      ID2D1Resource.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<ISvgPaint>,
      IComGetObject<ISvgPaint>
{
    /// <summary>
    /// The struct's only instance field, so generatedFields.vtbl sits at offset zero. A COM
    /// interface pointer to this object therefore addresses the vtbl pointer, and the thunks can
    /// treat it as CD2D1SvgPaintCcw*.
    /// </summary>
    private GeneratedFields generatedFields;

    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid_ID2D1SvgPaint = __uuidof<ID2D1SvgPaint>();

        ReadOnlySpan<Guid> iids =
        [
            __uuidof<ID2D1SvgAttribute>(),
            __uuidof<ID2D1Resource>(),
        ];

        // The factory is keyed by the ID2D1SvgPaint IID, and the span adds the base interfaces it
        // also answers to.
        ComObject.RegisterCcwFactory<CD2D1SvgPaintCcw, ISvgPaint>(iid_ID2D1SvgPaint, iids);
    }

    /// <summary>
    /// Field order matters: vtbl must stay first for COM dispatch, and vtblInternalIUnknown's
    /// address is what serves as the internal IUnknown pointer located by
    /// GetOffsetOfVtblInternalIUnknown.
    /// </summary>
    private struct GeneratedFields
    {
        public ID2D1SvgPaint.Vtbl<CD2D1SvgPaintCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1SvgPaintCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public GCHandleT<ISvgPaint> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Starts at zero in Initialize and is changed only by InternalAddRef and InternalRelease.
        /// </summary>
        public int refCount;
    }

    /// <summary>
    /// One vtable of each kind is built once and shared by every instance; Initialize only stores
    /// these pointers.
    /// </summary>
    private static readonly unsafe ID2D1SvgPaint.Vtbl<CD2D1SvgPaintCcw>* vtblStatic = CreateVtbl();
    private static readonly unsafe IUnknown.Vtbl<CD2D1SvgPaintCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    private static readonly unsafe long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        // Only field addresses are taken and nothing is read, so the local needs no
        // initialization.
        Unsafe.SkipInit(out CD2D1SvgPaintCcw thisLocal);
        // Byte distance from the struct start to vtblInternalIUnknown. On a 64-bit process the
        // vtbl pointer before it takes 8 bytes, giving 8; dividing by sizeof(byte), which is 1,
        // leaves it unchanged.
        return
            ((nint)(&thisLocal.generatedFields.vtblInternalIUnknown)
            - (nint)(&thisLocal))

            / sizeof(byte);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CD2D1SvgPaintCcw* GetThisFromInternalIUnknownThis(CD2D1SvgPaintCcw* pInternalIUnknownThis)
    {
        // Reverses that offset: a pointer to the vtblInternalIUnknown field, minus 8 on 64-bit,
        // points back at the start of the struct.
        return (CD2D1SvgPaintCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Runs on freshly allocated memory before any native caller sees the object. On failure the
    /// exception is tunneled and its HResult returned.
    /// </summary>
    public unsafe HRESULT Initialize(IUnknown* pUnkOuter, ISvgPaint @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        // Without aggregation, pUnkOuter points at this object's own internal IUnknown. The public
        // QueryInterface, AddRef and Release then reach the internal reference count.
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A Normal handle keeps the managed object alive while native code holds references,
            // since nothing else on the native side roots it.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }

        return S.S_OK;
    }

    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        // The object is disposed while its handle is still valid. Any exception from Dispose ends
        // the process rather than unwinding into native code.
        if (generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
        }

        // The handle goes back to the pool only after disposal.
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        // Frees this struct's memory, so nothing after this call may touch its fields.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1SvgPaintCcw* GetThis()
    {
        // This relies on the instance living in memory the GC does not move, which holds for a
        // wrapper reached through native pointers.
        return (CD2D1SvgPaintCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgPaint GetObject()
    {
        return generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // Delegating to the outer unknown keeps identity and reference counting in one place,
        // whether the wrapper is aggregated or not.
        return (*generatedFields.pUnkOuter).QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint AddRef()
    {
        return (*generatedFields.pUnkOuter).AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint Release()
    {
        return (*generatedFields.pUnkOuter).Release();
    }

    /// <summary>
    /// Factory, element and clone behaviour is shared with the other SVG attribute wrappers through
    /// these static helpers.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);
    }

    public void GetElement(ID2D1SvgElement** element)
    {
        CD2D1SvgAttributeCcw.GetElementImpl(ref this, element);
    }

    public HRESULT Clone(ID2D1SvgAttribute** attribute)
    {
        return CD2D1SvgAttributeCcw.CloneImpl(ref this, attribute);
    }

    public HRESULT SetPaintType(D2D1_SVG_PAINT_TYPE paintType)
    {
        try
        {
            var const_this = GetObject();
            // A plain numeric cast, so the Direct2D and managed enums must use the same values.
            const_this.PaintType = (SvgPaintType)paintType;

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public D2D1_SVG_PAINT_TYPE GetPaintType()
    {
        try
        {
            var const1_ = GetObject();
            var returnValueNative = const1_.PaintType;
            var returnValueManaged = returnValueNative;
            // Returns the enum directly with no HRESULT, so a failure shows up only as default (0)
            // plus the tunneled exception.
            return (D2D1_SVG_PAINT_TYPE)returnValueManaged;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public HRESULT SetColor(DXGI_RGBA* color)
    {
        try
        {
            // A null pointer throws here and reaches the caller as the exception's HResult.
            Validate.IsNotNull(color, nameof(color));

            var const_this = GetObject();
            // A bit-for-bit reinterpretation, which requires DXGI_RGBA and ColorRgba128Float to
            // have the same size and layout.
            const_this.Color = Unsafe.BitCast<DXGI_RGBA, ColorRgba128Float>(*color);

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// A void method, so a failure, including a null color, is reported only through
    /// ExceptionTunnel and *color is left unwritten.
    /// </summary>
    public void GetColor(DXGI_RGBA* color)
    {
        try
        {
            Validate.IsNotNull(color, nameof(color));

            var const1_ = GetObject();
            var returnValueNative = const1_.Color;
            var returnValueManaged = returnValueNative;
            *color = Unsafe.BitCast<ColorRgba128Float, DXGI_RGBA>(returnValueManaged);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public HRESULT SetId(char* id)
    {
        try
        {
            // Converts the native character pointer to a managed string, with "id" used as the
            // argument name.
            var idMarshaled = CD2D1SvgCcwUtil.ReadString(id, "id");
            var const_this = GetObject();
            const_this.ID = idMarshaled;

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetId(char* id, uint idCount)
    {
        try
        {
            var const1_ = GetObject();
            var returnValueNative = const1_.ID;
            var returnValueManaged = returnValueNative;

            // idCount is the caller's buffer capacity in characters. CopyString's HRESULT is
            // passed back unchanged, so a too-small buffer is reported there rather than by an
            // exception.
            HRESULT hr = CD2D1SvgCcwUtil.CopyString(returnValueManaged, id, idCount);

            return hr;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public uint GetIdLength()
    {
        try
        {
            var const1_ = GetObject();
            var returnValueNative = const1_.ID;
            var returnValueManaged = returnValueNative;

            // Example: an ID of "fill1" yields 5. The checked cast throws on overflow instead of
            // wrapping.
            return checked((uint)returnValueManaged.Length);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1SvgPaintCcw>();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Interlocked keeps the count correct when native threads AddRef and Release concurrently.
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);

        // Only the Release call that takes the count to exactly zero runs FinalRelease, so
        // teardown happens once.
        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    /// <summary>
    /// These three thunks form the internal IUnknown vtable. Their pointer argument addresses
    /// vtblInternalIUnknown, not the struct start, so each one adjusts it first.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int InternalQueryInterface(CD2D1SvgPaintCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)(*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalAddRef(CD2D1SvgPaintCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalRelease(CD2D1SvgPaintCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalRelease();
    }

    /// <summary>
    /// The public vtable thunks receive a pointer to the struct start, because vtbl is at offset
    /// zero, and forward straight to the instance methods.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int QueryInterface(CD2D1SvgPaintCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)pThis->QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint AddRef(CD2D1SvgPaintCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint Release(CD2D1SvgPaintCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void GetFactory(CD2D1SvgPaintCcw* pThis, ID2D1Factory** arg1)
    {
        pThis->GetFactory(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void GetElement(CD2D1SvgPaintCcw* pThis, ID2D1SvgElement** arg1)
    {
        pThis->GetElement(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int Clone(CD2D1SvgPaintCcw* pThis, ID2D1SvgAttribute** arg1)
    {
        return (int)pThis->Clone(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int SetPaintType(CD2D1SvgPaintCcw* pThis, D2D1_SVG_PAINT_TYPE arg1)
    {
        return (int)pThis->SetPaintType(arg1);
    }

    /// <summary>
    /// The enum is returned by value, matching the native signature, which has no HRESULT.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe D2D1_SVG_PAINT_TYPE GetPaintType(CD2D1SvgPaintCcw* pThis)
    {
        return pThis->GetPaintType();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int SetColor(CD2D1SvgPaintCcw* pThis, DXGI_RGBA* arg1)
    {
        return (int)pThis->SetColor(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void GetColor(CD2D1SvgPaintCcw* pThis, DXGI_RGBA* arg1)
    {
        pThis->GetColor(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int SetId(CD2D1SvgPaintCcw* pThis, char* arg1)
    {
        return (int)pThis->SetId(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetId(CD2D1SvgPaintCcw* pThis, char* arg1, uint arg2)
    {
        return (int)pThis->GetId(arg1, arg2);
    }

    /// <summary>
    /// Returns 0 on failure, which a caller cannot tell apart from an empty ID.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint GetIdLength(CD2D1SvgPaintCcw* pThis)
    {
        return pThis->GetIdLength();
    }
}
