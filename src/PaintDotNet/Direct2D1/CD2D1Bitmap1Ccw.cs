/*
 * Exposes a managed IDeviceBitmap to native code as a COM object implementing ID2D1Bitmap1. Native
 * calls enter through static UnmanagedCallersOnly trampolines in the vtables. Each trampoline
 * forwards to an instance method that fetches the wrapped object through a GC handle, converts the
 * result by bit-casting, and hands any exception to ExceptionTunnel so it never crosses the native
 * boundary. Public IUnknown calls go to pUnkOuter, which is either an aggregating outer object or
 * this struct's own internal IUnknown. The internal IUnknown owns the reference count, and
 * reaching zero runs FinalRelease. Initialize must run before any call, since it installs the
 * vtables and the object handle.
 */
#pragma warning disable SYSLIB1096 // Convert to 'unsafe'. Why: We can't mark constructors as unsafe (well, we could, but then we can't call them)

using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Bitmap1, IDeviceBitmap>]
internal unsafe partial struct CD2D1Bitmap1Ccw
    : ID2D1Bitmap1.Interface,
    INativeGuid,
    IComCallableWrapper<IDeviceBitmap>,
    IComGetObject<IDeviceBitmap>
{
    // If you add/remove/modify any fields, you must update the Initialize() method!
    private struct GeneratedFields
    {
        /// <summary>
        /// Native callers read the vtable from the address they hold, and the trampolines treat
        /// that address as the struct itself, so this pointer must stay first.
        /// </summary>
        public ID2D1Bitmap1.Vtbl<CD2D1Bitmap1Ccw>* vtbl;
        /// <summary>
        /// A pointer to this field serves as the internal IUnknown; its trampolines subtract
        /// offsetof_vtblInternalIUnknown to get back to the struct.
        /// </summary>
        public IUnknown.Vtbl<CD2D1Bitmap1Ccw>* vtblInternalIUnknown;
        /// <summary>
        /// Stored without an AddRef; it is either the aggregating outer object or this struct's own
        /// internal IUnknown.
        /// </summary>
        public IUnknown* pUnkOuter;
        /// <summary>
        /// A Normal handle that keeps the managed bitmap alive while native references exist; it is
        /// returned to the pool in FinalRelease.
        /// </summary>
        public GCHandleT<IDeviceBitmap> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Starts at 0 in Initialize, so the first InternalAddRef yields 1.
        /// </summary>
        public int refCount;
    }

    private GeneratedFields generatedFields;

    public void GetFactory(ID2D1Factory** factory)
    {
        // The factory lookup is shared with other resource wrappers through CD2D1ResourceCcw.
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1Bitmap1Ccw>(ref this, factory);
    }

    public D2D_SIZE_F GetSize()
    {
        try
        {
            // BitCast reinterprets the bits, so SizeFloat and D2D_SIZE_F must have identical size
            // and field layout.
            return Unsafe.BitCast<PaintDotNet.Rendering.SizeFloat, D2D_SIZE_F>(GetObject().Size);
        }
        catch (Exception ex)
        {
            // This method has no HRESULT to report failure, so the exception is parked in
            // ExceptionTunnel and a zero size is returned.
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D_SIZE_U GetPixelSize()
    {
        try
        {
            // Same reinterpretation as GetSize, relying on SizeInt32 matching D2D_SIZE_U bit for
            // bit.
            return Unsafe.BitCast<PaintDotNet.Rendering.SizeInt32, D2D_SIZE_U>(GetObject().PixelSize);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D1_PIXEL_FORMAT GetPixelFormat()
    {
        try
        {
            // DevicePixelFormat must mirror D2D1_PIXEL_FORMAT exactly for this cast to be
            // meaningful.
            return Unsafe.BitCast<DevicePixelFormat, D2D1_PIXEL_FORMAT>(GetObject().PixelFormat);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public void GetDpi(float* dpiX, float* dpiY)
    {
        try
        {
            // Both pointers are checked before either is written, so a null in either leaves both
            // untouched.
            Validate.Begin().IsNotNull(dpiX).IsNotNull(dpiY).Check();

            var dpi = GetObject().Dpi;
            *dpiX = dpi.X;
            *dpiY = dpi.Y;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void GetColorContext(ID2D1ColorContext** colorContext)
    {
        try
        {
            Validate.IsNotNull(colorContext);

            *colorContext = null;

            var objectColorContext = GetObject().ColorContext;
            if (objectColorContext is not null)
            {
                // A failed HRESULT becomes an exception and lands in the catch below.
                objectColorContext.GetIUnknown(colorContext).ThrowOnError();
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D1_BITMAP_OPTIONS GetOptions()
    {
        try
        {
            // A plain enum cast, so the managed flag values pass through numerically unchanged.
            return (D2D1_BITMAP_OPTIONS)GetObject().Options;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public HRESULT GetSurface(IDXGISurface** dxgiSurface)
    {
        try
        {
            Validate.IsNotNull(dxgiSurface);

            *dxgiSurface = null;

            // The managed surface wrapper is disposed when this method returns, after its
            // interface pointer has been written out.
            using var surface = GetObject().GetSurface();
            surface.GetIUnknown(dxgiSurface).ThrowOnError();

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // The exception's HResult becomes the failure code returned to native code.
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT Map(D2D1_MAP_OPTIONS options, D2D1_MAPPED_RECT* mappedRect)
    {
        try
        {
            Validate.IsNotNull(mappedRect);

            // The options are cast numerically to MapOptions, and the mapped rectangle is bit-cast
            // into the caller's struct.
            var mapped = GetObject().Map((MapOptions)options);
            *mappedRect = Unsafe.BitCast<MappedRect, D2D1_MAPPED_RECT>(mapped);

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT Unmap()
    {
        try
        {
            GetObject().Unmap();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Register()
    {
        // Runs at module load, before any wrapper exists, and associates this type with the
        // ID2D1Bitmap1 IID plus the IIDs of its base interfaces.
        Guid iidOfD2D1Bitmap1 = __uuidof<TerraFX.Interop.DirectX.ID2D1Bitmap1>();
        ReadOnlySpan<Guid> additionalIidOfs = [
            __uuidof<TerraFX.Interop.DirectX.ID2D1Bitmap>(),
            __uuidof<TerraFX.Interop.DirectX.ID2D1Image>(),
            __uuidof<TerraFX.Interop.DirectX.ID2D1Resource>(),
        ];

        ComObject.RegisterCcwFactory<CD2D1Bitmap1Ccw, IDeviceBitmap>(iidOfD2D1Bitmap1, additionalIidOfs);
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1Bitmap1Ccw>();
    [SkipLocalsInit]
    private static unsafe nint GetOffsetOfVtblInternalIUnknown()
    {
        // Only field addresses are taken, never values, so leaving the local uninitialized is
        // harmless.
        CD2D1Bitmap1Ccw dummy;

        Unsafe.SkipInit(out dummy);
        // Byte distance from the struct start to the second vtable pointer. With 8-byte pointers
        // and generatedFields at the start of the struct, this gives 8.
        return (nint)(&dummy.generatedFields.vtblInternalIUnknown) - (nint)(&dummy);
    }

    /// <summary>
    /// Converts the internal IUnknown pointer, which points at vtblInternalIUnknown, back to the
    /// start of the struct.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1Bitmap1Ccw* GetThisFromInternalIUnknownThis(CD2D1Bitmap1Ccw* pInternalIUnknownThis) =>
        (CD2D1Bitmap1Ccw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);

    public HRESULT Initialize(
        IUnknown* pUnkOuter,
        IDeviceBitmap @object,
        bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero, so the creator must AddRef the new object before handing it
        // out.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;
        if (pUnkOuter == null)
        {
            // Without aggregation, the public IUnknown methods route to this object's own internal
            // count.
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // If renting fails, the HRESULT is returned and the object handle is left unset.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return S.S_OK;
    }

    /// <summary>
    /// Order matters here. The object is disposed while the handle is still valid, since GetObject
    /// needs it. The handle is then returned, and FreeComObject comes last because it releases this
    /// struct's memory.
    /// </summary>
    private void FinalRelease()
    {
        if (generatedFields.disposeObject)
        {
            try
            {
                (GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                // A disposal failure aborts the process instead of propagating out of a native
                // Release call.
                throw new FailFastException(ex);
            }
        }

        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1Bitmap1Ccw* GetThis() => (CD2D1Bitmap1Ccw*)Unsafe.AsPointer(ref this);

    /// <summary>
    /// Valid only between a successful Initialize and FinalRelease.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// The public IUnknown methods all forward to pUnkOuter, so an aggregated instance shares
    /// identity and lifetime with its outer object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) =>
        generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() =>
        generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() =>
        generatedFields.pUnkOuter->Release();

    /// <summary>
    /// These vtable entries receive the interface pointer, which equals the struct address because
    /// vtbl is the first field.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT QueryInterface(CD2D1Bitmap1Ccw* pThis, Guid* arg1, void** arg2) =>
        pThis->QueryInterface(arg1, arg2);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CD2D1Bitmap1Ccw* pThis) =>
        pThis->AddRef();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CD2D1Bitmap1Ccw* pThis) =>
        pThis->Release();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetFactory(CD2D1Bitmap1Ccw* pThis, ID2D1Factory** arg1) =>
        pThis->GetFactory(arg1);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static D2D_SIZE_F GetSize(CD2D1Bitmap1Ccw* pThis) =>
        pThis->GetSize();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static D2D_SIZE_U GetPixelSize(CD2D1Bitmap1Ccw* pThis) =>
        pThis->GetPixelSize();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static D2D1_PIXEL_FORMAT GetPixelFormat(CD2D1Bitmap1Ccw* pThis) =>
        pThis->GetPixelFormat();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetDpi(CD2D1Bitmap1Ccw* pThis, float* arg1, float* arg2) =>
        pThis->GetDpi(arg1, arg2);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT CopyFromBitmap(CD2D1Bitmap1Ccw* pThis, D2D_POINT_2U* arg1, ID2D1Bitmap* arg2, D2D_RECT_U* arg3) =>
        pThis->CopyFromBitmap(arg1, arg2, arg3);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT CopyFromRenderTarget(CD2D1Bitmap1Ccw* pThis, D2D_POINT_2U* arg1, ID2D1RenderTarget* arg2, D2D_RECT_U* arg3) =>
        pThis->CopyFromRenderTarget(arg1, arg2, arg3);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT CopyFromMemory(CD2D1Bitmap1Ccw* pThis, D2D_RECT_U* arg1, void* arg2, uint arg3) =>
        pThis->CopyFromMemory(arg1, arg2, arg3);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetColorContext(CD2D1Bitmap1Ccw* pThis, ID2D1ColorContext** arg1) =>
        pThis->GetColorContext(arg1);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static D2D1_BITMAP_OPTIONS GetOptions(CD2D1Bitmap1Ccw* pThis) =>
        pThis->GetOptions();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT GetSurface(CD2D1Bitmap1Ccw* pThis, IDXGISurface** arg1) =>
        pThis->GetSurface(arg1);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT Map(CD2D1Bitmap1Ccw* pThis, D2D1_MAP_OPTIONS arg1, D2D1_MAPPED_RECT* arg2) =>
        pThis->Map(arg1, arg2);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT Unmap(CD2D1Bitmap1Ccw* pThis) =>
        pThis->Unmap();

    /// <summary>
    /// Atomic, so concurrent AddRef calls from native threads never lose a count; the int result is
    /// reinterpreted as uint.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => unchecked((uint)Interlocked.Increment(ref generatedFields.refCount));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the call whose decrement lands exactly on 0 runs FinalRelease. For example, a count
        // of 2 goes to 1 on the first Release and returns 1, then to 0 on the second, which frees
        // the object and returns 0.
        var result = Interlocked.Decrement(ref generatedFields.refCount);

        if (result == 0)
        {
            FinalRelease();
        }

        return unchecked((uint)result);
    }

    /// <summary>
    /// Unlike the public trampolines, these receive a pointer to the second vtable field and must
    /// adjust it first.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT InternalQueryInterface(CD2D1Bitmap1Ccw* pInternalIUnknownThis, Guid* riid, void** ppvObject) => 
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CD2D1Bitmap1Ccw* pInternalIUnknownThis) => 
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CD2D1Bitmap1Ccw* pInternalIUnknownThis) => 
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

    /// <summary>
    /// The vtables are built once per type and shared by every instance, which stores only pointers
    /// to them.
    /// </summary>
    private static readonly ID2D1Bitmap1.Vtbl<CD2D1Bitmap1Ccw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1Bitmap1Ccw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once; GetThisFromInternalIUnknownThis reads it on every internal IUnknown call.
    /// </summary>
    private static readonly nint offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
}
