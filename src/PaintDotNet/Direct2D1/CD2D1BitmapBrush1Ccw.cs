/*
 * Exposes a managed IBitmapBrush to native code as a Direct2D ID2D1BitmapBrush1 COM object. Native
 * callers go through the vtable to the static UnmanagedCallersOnly thunks. Each thunk forwards to
 * an instance method, which reaches the managed brush through a GC handle and converts between
 * native and managed enum types. The instance methods catch exceptions and hand them to
 * ExceptionTunnel, so none crosses into native code. The public IUnknown methods forward to the
 * controlling unknown, while a second, internal IUnknown owns the reference count; when that count
 * reaches zero, FinalRelease tears the wrapper down. Initialize must run before any vtable entry
 * is used, and Register adds the factory for this wrapper when the module loads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1BitmapBrush1, IBitmapBrush>]
internal partial struct CD2D1BitmapBrush1Ccw
    : ID2D1BitmapBrush1.Interface,
      INativeGuid,
      IComCallableWrapper<IBitmapBrush>,
      IComGetObject<IBitmapBrush>
{
    /// <summary>
    /// The vtable pointer must be the first field so that a pointer to this struct is usable
    /// directly as an ID2D1BitmapBrush1 pointer.
    /// </summary>
    private struct GeneratedFields // note: order of fields is significant! do not change!
    {
        public unsafe ID2D1BitmapBrush1.Vtbl<CD2D1BitmapBrush1Ccw>* vtbl;
        /// <summary>
        /// The address of this field acts as the separate internal IUnknown pointer, so its thunks
        /// receive a pointer into the struct rather than to its start.
        /// </summary>
        public unsafe IUnknown.Vtbl<CD2D1BitmapBrush1Ccw>* vtblInternalIUnknown;
        /// <summary>
        /// This is the controlling unknown; when the object is not aggregated, it points to this
        /// object's own internal IUnknown.
        /// </summary>
        public unsafe IUnknown* pUnkOuter;
        /// <summary>
        /// The Normal handle keeps the managed brush alive for as long as native references exist,
        /// even if no managed code holds it.
        /// </summary>
        public GCHandleT<IBitmapBrush> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// This counts references on the internal IUnknown only; Initialize sets it to 0, so the
        /// creator must add the first reference.
        /// </summary>
        public int refCount;
    }

    private GeneratedFields generatedFields;

    private static readonly unsafe ID2D1BitmapBrush1.Vtbl<CD2D1BitmapBrush1Ccw>* vtblStatic = CreateVtbl();
    private static readonly unsafe IUnknown.Vtbl<CD2D1BitmapBrush1Ccw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// This is the byte distance from the struct start to vtblInternalIUnknown, which is the size
    /// of the one pointer before it: 8 in a 64-bit process and 4 in a 32-bit one.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// The ID2D1Resource and ID2D1Brush members here and below are shared implementations that take
    /// this wrapper by reference.
    /// </summary>
    public unsafe void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl<CD2D1BitmapBrush1Ccw>(ref this, factory);

    public void SetOpacity(float opacity) => CD2D1BrushCcw.SetOpacityImpl<CD2D1BitmapBrush1Ccw>(ref this, opacity);

    unsafe public void SetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1BrushCcw.SetTransformImpl<CD2D1BitmapBrush1Ccw>(ref this, transform);

    public float GetOpacity() => CD2D1BrushCcw.GetOpacityImpl<CD2D1BitmapBrush1Ccw>(ref this);

    unsafe public void GetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1BrushCcw.GetTransformImpl<CD2D1BitmapBrush1Ccw>(ref this, transform);

    public void SetExtendModeX(D2D1_EXTEND_MODE extendModeX)
    {
        try
        {
            // This is a plain numeric cast, so the native value passes through unchanged and this
            // method does no range check.
            this.GetObject().ExtendModeX = (ExtendMode)extendModeX;
        }
        catch (Exception ex)
        {
            // A void COM method has no HRESULT to report failure, so the exception is parked in
            // ExceptionTunnel instead of unwinding into the native caller.
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetExtendModeY(D2D1_EXTEND_MODE extendModeY)
    {
        try
        {
            this.GetObject().ExtendModeY = (ExtendMode)extendModeY;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetInterpolationMode(D2D1_BITMAP_INTERPOLATION_MODE interpolationMode)
    {
        try
        {
            // The older bitmap interpolation enum uses 0 for nearest neighbor and 1 for linear,
            // the same values as the newer enum, so the same cast is used as in
            // SetInterpolationMode1.
            this.GetObject().InterpolationMode = (InterpolationMode)interpolationMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public unsafe void SetBitmap(ID2D1Bitmap* bitmap)
    {
        try
        {
            // The managed reference wraps the native bitmap only for this call and is disposed on
            // return.
            using var deviceBitmap = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap);
            this.GetObject().SetBitmap(deviceBitmap);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D1_EXTEND_MODE GetExtendModeX()
    {
        try
        {
            return (D2D1_EXTEND_MODE)this.GetObject().ExtendModeX;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // After the exception is recorded, the caller receives 0, which is
            // D2D1_EXTEND_MODE_CLAMP, rather than an error code.
            return default;
        }
    }

    public D2D1_EXTEND_MODE GetExtendModeY()
    {
        try
        {
            return (D2D1_EXTEND_MODE)this.GetObject().ExtendModeY;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D1_BITMAP_INTERPOLATION_MODE GetInterpolationMode()
    {
        try
        {
            // Only NearestNeighbor maps to nearest neighbor, and every other managed value reports
            // as linear. For example, a mode of 2 set through SetInterpolationMode1 reads back
            // here as linear (1), because the older enum has no other values.
            return this.GetObject().InterpolationMode == Direct2D1.InterpolationMode.NearestNeighbor
                ? D2D1_BITMAP_INTERPOLATION_MODE.D2D1_BITMAP_INTERPOLATION_MODE_NEAREST_NEIGHBOR
                : D2D1_BITMAP_INTERPOLATION_MODE.D2D1_BITMAP_INTERPOLATION_MODE_LINEAR;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public unsafe void GetBitmap(ID2D1Bitmap** bitmap)
    {
        try
        {
            // The out pointer is checked and cleared first, so if any later step fails, the caller
            // sees null rather than whatever the slot held before.
            Diagnostics.Validate.IsNotNull(bitmap, nameof(bitmap));
            *bitmap = null;

            // This managed reference is disposed at the end of the scope; GetIUnknown writes a
            // separate interface pointer into the out slot for the caller. ThrowOnError turns a
            // failed HRESULT into an exception that the catch below records.
            using var deviceBitmap = this.GetObject().GetBitmap();
            ComObject.GetIUnknown<ID2D1Bitmap>(deviceBitmap, bitmap).ThrowOnError();
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetInterpolationMode1(D2D1_INTERPOLATION_MODE interpolationMode)
    {
        try
        {
            // This setter accepts the full newer enum range, so values the older
            // SetInterpolationMode cannot express are stored as given.
            this.GetObject().InterpolationMode = (InterpolationMode)interpolationMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D1_INTERPOLATION_MODE GetInterpolationMode1()
    {
        try
        {
            // Unlike GetInterpolationMode, this returns the stored value without folding it.
            return (D2D1_INTERPOLATION_MODE)this.GetObject().InterpolationMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    /// <summary>
    /// This runs once when the module loads, so the factory is registered before any code can ask
    /// for this wrapper.
    /// </summary>
    [ModuleInitializer]
    internal static unsafe void Register()
    {
        Guid iidWrappedObject = __uuidof<ID2D1BitmapBrush1>();
        // These are the interfaces that ID2D1BitmapBrush1 derives from, registered alongside the
        // primary IID.
        Span<Guid> iids = stackalloc Guid[]
        {
            __uuidof<ID2D1BitmapBrush>(),
            __uuidof<ID2D1Brush>(),
            __uuidof<ID2D1Resource>(),
        };

        ComObject.RegisterCcwFactory<CD2D1BitmapBrush1Ccw, IBitmapBrush>(
            iidWrappedObject,
            iids);
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1BitmapBrush1Ccw>();

    /// <summary>
    /// The local is used only for address arithmetic and none of its fields are read, so skipping
    /// its zero-initialization is harmless.
    /// </summary>
    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1BitmapBrush1Ccw obj;
        return ((long)&obj.generatedFields.vtblInternalIUnknown - (long)&obj) / sizeof(byte);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CD2D1BitmapBrush1Ccw* GetThisFromInternalIUnknownThis(CD2D1BitmapBrush1Ccw* pInternalIUnknownThis)
    {
        // The code subtracts the field offset to recover the struct start; for example, an
        // internal pointer at p in a 64-bit process gives a struct at p - 8.
        return (CD2D1BitmapBrush1Ccw*)((long)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// This method fills every field of a fresh instance; disposeObject says whether the wrapper
    /// takes ownership of the brush and disposes it at final release.
    /// </summary>
    unsafe public HRESULT Initialize(IUnknown* pUnkOuter, IBitmapBrush @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // If there is no aggregating outer object, the public QueryInterface, AddRef and Release
        // calls land on this object's own internal IUnknown.
        if (pUnkOuter == (IUnknown*)0)
        {
            this.generatedFields.pUnkOuter = this.GetInternalIUnknown();
        }

        try
        {
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // On failure, the exception is recorded and its HRESULT is returned, and the object
            // handle is left unset.
            return new HRESULT(ex.HResult);
        }

        return S.S_OK;
    }

    unsafe void FinalRelease()
    {
        try
        {

        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        // The brush is disposed only if ownership was handed over in Initialize; otherwise its
        // creator still owns it.
        if (this.generatedFields.disposeObject)
        {
            try
            {
                (this.GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                // A failure during teardown is not returned to the caller; it is rethrown wrapped
                // in FailFastException.
                throw new FailFastException(ex);
            }
        }

        // The handle is returned only after disposal, because disposal reads the brush through
        // GetObject.
        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        this.generatedFields.pUnkOuter = null;
        // This frees the wrapper's own memory, so no field may be touched after this call.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CD2D1BitmapBrush1Ccw* GetThis() => (CD2D1BitmapBrush1Ccw*)Unsafe.AsPointer(ref this);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapBrush GetObject() => this.generatedFields.objectHandle.Target;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    unsafe public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // The controlling unknown decides identity and lifetime: an aggregating outer object sees
        // these calls, and otherwise they reach the internal methods.
        return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    unsafe public uint AddRef()
    {
        return this.generatedFields.pUnkOuter->AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    unsafe public uint Release()
    {
        return this.generatedFields.pUnkOuter->Release();
    }

    /// <summary>
    /// Native code calls these thunks through the main vtable, and pThis is the struct start
    /// because vtbl sits at offset zero.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int QueryInterface(CD2D1BitmapBrush1Ccw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint AddRef(CD2D1BitmapBrush1Ccw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint Release(CD2D1BitmapBrush1Ccw* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void GetFactory(CD2D1BitmapBrush1Ccw* pThis, ID2D1Factory** arg1) => pThis->GetFactory(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void SetOpacity(CD2D1BitmapBrush1Ccw* pThis, float arg1) => pThis->SetOpacity(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void SetTransform(CD2D1BitmapBrush1Ccw* pThis, D2D_MATRIX_3X2_F* arg1) => pThis->SetTransform(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe float GetOpacity(CD2D1BitmapBrush1Ccw* pThis) => pThis->GetOpacity();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void GetTransform(CD2D1BitmapBrush1Ccw* pThis, D2D_MATRIX_3X2_F* arg1) => pThis->GetTransform(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void SetExtendModeX(CD2D1BitmapBrush1Ccw* pThis, D2D1_EXTEND_MODE arg1) => pThis->SetExtendModeX(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void SetExtendModeY(CD2D1BitmapBrush1Ccw* pThis, D2D1_EXTEND_MODE arg1) => pThis->SetExtendModeY(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void SetInterpolationMode(CD2D1BitmapBrush1Ccw* pThis, D2D1_BITMAP_INTERPOLATION_MODE arg1) => pThis->SetInterpolationMode(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void SetBitmap(CD2D1BitmapBrush1Ccw* pThis, ID2D1Bitmap* arg1) => pThis->SetBitmap(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe D2D1_EXTEND_MODE GetExtendModeX(CD2D1BitmapBrush1Ccw* pThis) => pThis->GetExtendModeX();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe D2D1_EXTEND_MODE GetExtendModeY(CD2D1BitmapBrush1Ccw* pThis) => pThis->GetExtendModeY();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe D2D1_BITMAP_INTERPOLATION_MODE GetInterpolationMode(CD2D1BitmapBrush1Ccw* pThis) => pThis->GetInterpolationMode();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void GetBitmap(CD2D1BitmapBrush1Ccw* pThis, ID2D1Bitmap** arg1) => pThis->GetBitmap(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void SetInterpolationMode1(CD2D1BitmapBrush1Ccw* pThis, D2D1_INTERPOLATION_MODE arg1) => pThis->SetInterpolationMode1(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe D2D1_INTERPOLATION_MODE GetInterpolationMode1(CD2D1BitmapBrush1Ccw* pThis) => pThis->GetInterpolationMode1();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Interlocked keeps the count correct when references are added and released on different
        // threads.
        return (uint)Interlocked.Increment(ref this.generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the call whose decrement reaches zero runs FinalRelease. For example, with two
        // references, the first Release leaves 1 and the second reaches 0 and tears the object
        // down. The returned value comes from the local, so no freed field is read.
        int newRefCount = Interlocked.Decrement(ref this.generatedFields.refCount);

        if (newRefCount == 0)
        {
            this.FinalRelease();
        }

        return (uint)newRefCount;
    }

    /// <summary>
    /// The internal thunks sit in the second vtable, so their pointer argument is first shifted
    /// back to the struct start.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int InternalQueryInterface(CD2D1BitmapBrush1Ccw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalAddRef(CD2D1BitmapBrush1Ccw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalRelease(CD2D1BitmapBrush1Ccw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
}
