/*
 * Exposes a managed IMetadataStreamProvider to native callers as a COM IWICStreamProvider. Native
 * code calls through vtable entries that land in static unmanaged thunks. The thunks forward to
 * instance methods, which fetch the managed object through a GCHandle, write results to out
 * pointers and turn exceptions into HRESULTs. IUnknown calls go through pUnkOuter, which is either
 * an aggregating outer object or this wrapper's own internal IUnknown. The internal reference
 * count runs FinalRelease when it reaches zero. Initialize must run before any vtable call, and a
 * module initializer registers the wrapper factory under the IWICStreamProvider IID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

#pragma warning disable CS0169 // The field is never used
#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor.

[ComCallableWrapperImpl<IWICStreamProvider, IMetadataStreamProvider>]
internal partial struct CWICStreamProviderCcw
    : IWICStreamProvider.Interface,
      IUnknown.Interface,
      IComCallableWrapper<IMetadataStreamProvider>,
      IComGetObject<IMetadataStreamProvider>
{
    /// <summary>
    /// Holds every piece of per-instance state; its first field is the vtable pointer, so the
    /// address of this struct is itself a valid IWICStreamProvider pointer.
    /// </summary>
    private GeneratedFields generatedFields;

    public unsafe HRESULT GetStream(
        IStream** ppIStream)
    {
        try
        {
            Validate.IsNotNull(ppIStream);
            *ppIStream = null;
            // ThrowOnError turns a failing HRESULT into an exception, so it reaches the same catch
            // path as managed failures.
            ComObject.GetIUnknown<IStream>(GetObject().GetStream(), ppIStream).ThrowOnError();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            // An exception must not cross the native boundary; it is stored in ExceptionTunnel and
            // only its HResult is returned to the native caller.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT GetPersistOptions(
        uint* pdwPersistOptions)
    {
        try
        {
            Validate.IsNotNull(pdwPersistOptions);
            *pdwPersistOptions = (uint)GetObject().PersistOptions;
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT GetPreferredVendorGUID(
        Guid* pguidPreferredVendor)
    {
        try
        {
            Validate.IsNotNull(pguidPreferredVendor);
            *pguidPreferredVendor = (Guid)GetObject().PreferredVendor;
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT RefreshStream()
    {
        try
        {
            GetObject().RefreshStream();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor.
#pragma warning restore CS0169 // The field is never used.
}

partial struct CWICStreamProviderCcw
    : INativeGuid
{
    static unsafe Guid* INativeGuid.NativeGuid
    {
        // Supplies the IID that this wrapper answers to, as used when it is created or queried.
        get => NativeGuidHelper.GetIIDPointer<CWICStreamProviderCcw>();
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // Registers the factory that builds this wrapper for an IMetadataStreamProvider, keyed by
        // the IWICStreamProvider IID, when the module loads.
        ComObject.RegisterCcwFactory<CWICStreamProviderCcw, IMetadataStreamProvider>(
            __uuidof<IWICStreamProvider>());
    }

    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        // Skipping initialization is fine because only field addresses are taken, and no values
        // are read.
        Unsafe.SkipInit(out CWICStreamProviderCcw dummy);
        // The offset is the byte distance from the start of the struct to the second vtable
        // pointer, e.g. 8 on a 64-bit process, where the first pointer takes 8 bytes.
        return (nint)(&dummy.generatedFields.vtblInternalIUnknown)
            - (nint)(&dummy);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CWICStreamProviderCcw* GetThisFromInternalIUnknownThis(CWICStreamProviderCcw* pInternalIUnknownThis)
    {
        // Calls through the internal IUnknown pass the address of vtblInternalIUnknown, not the
        // struct start; subtracting the offset recovers it, e.g. 0x1008 - 8 = 0x1000.
        return (CWICStreamProviderCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    public unsafe HRESULT Initialize(
        IUnknown* pUnkOuter,
        IMetadataStreamProvider @object,
        bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at 0, so the first InternalAddRef makes it 1.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter == null)
        {
            // With no outer object, IUnknown calls loop back to this wrapper's own internal
            // IUnknown, so it governs its own lifetime.
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A Normal handle keeps the managed object alive while native code holds the wrapper,
            // even though the struct itself is not tracked by the GC.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(
                @object,
                GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }

        return S.S_OK;
    }

    partial void PreFinalRelease();

    private unsafe void FinalRelease()
    {
        try
        {
            PreFinalRelease();
        }
        catch (Exception ex)
        {
            // Teardown has no caller to return an HRESULT to, so any failure ends the process.
            throw new FailFastException(ex);
        }

        // The object is disposed only when the creator asked for it and only if it implements
        // IDisposable.
        if (generatedFields.disposeObject)
        {
            try
            {
                (GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
        }

        GCHandlePool.Shared.Return(
            ref generatedFields.objectHandle,
            GCHandleType.Normal);

        generatedFields.pUnkOuter = default;

        // After this call the memory backing this struct must not be touched again.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CWICStreamProviderCcw* GetThis()
    {
        // This is only valid because instances sit at a fixed native address, which the
        // pointer-based thunks already assume.
        return (CWICStreamProviderCcw*)Unsafe.AsPointer(in this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataStreamProvider GetObject()
    {
        return this.generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // Identity and reference counting belong to pUnkOuter, whether that is an aggregating
        // outer object or this wrapper's internal IUnknown.
        return (*this.generatedFields.pUnkOuter).QueryInterface(
            riid,
            ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint AddRef()
    {
        return (*this.generatedFields.pUnkOuter).AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint Release()
    {
        return (*this.generatedFields.pUnkOuter).Release();
    }

    /// <summary>
    /// Vtable entry point: pThis is the interface pointer, which equals the struct address because
    /// vtbl is the first field.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int QueryInterface(
        CWICStreamProviderCcw* pThis,
        Guid* arg1,
        void** arg2)
    {
        return (int)pThis->QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint AddRef(
        CWICStreamProviderCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint Release(
        CWICStreamProviderCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetStream(
        CWICStreamProviderCcw* pThis,
        IStream** arg1)
    {
        return (int)pThis->GetStream(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetPersistOptions(
        CWICStreamProviderCcw* pThis,
        uint* arg1)
    {
        return (int)pThis->GetPersistOptions(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetPreferredVendorGUID(
        CWICStreamProviderCcw* pThis,
        Guid* arg1)
    {
        return (int)pThis->GetPreferredVendorGUID(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int RefreshStream(
        CWICStreamProviderCcw* pThis)
    {
        return (int)pThis->RefreshStream();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref this.generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // The interlocked decrement ensures exactly one thread sees zero, so FinalRelease runs
        // once, e.g. on going from 1 to 0.
        int newRefCount = Interlocked.Decrement(ref this.generatedFields.refCount);
        if (newRefCount == 0)
        {
            FinalRelease();
        }

        // Only the local copy is read here, so returning it after FinalRelease has freed the
        // struct is fine.
        return (uint)newRefCount;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int InternalQueryInterface(CWICStreamProviderCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalAddRef(CWICStreamProviderCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalRelease(CWICStreamProviderCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }

    /// <summary>
    /// The static tables are built once at type initialization and shared by every instance.
    /// </summary>
    private static readonly unsafe IWICStreamProvider.Vtbl<CWICStreamProviderCcw>* vtblStatic = CreateVtbl();
    private static readonly unsafe IUnknown.Vtbl<CWICStreamProviderCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once and used on every internal IUnknown call to map back to the struct start.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// Field order matters: the two vtable pointers must come first, in this order, for the pointer
    /// thunks and the offset arithmetic to hold.
    /// </summary>
    private unsafe struct GeneratedFields
    {
        public IWICStreamProvider.Vtbl<CWICStreamProviderCcw>* vtbl;
        public IUnknown.Vtbl<CWICStreamProviderCcw>* vtblInternalIUnknown;
        /// <summary>
        /// Target of all public IUnknown calls; it is cleared in FinalRelease just before the
        /// memory is freed.
        /// </summary>
        public IUnknown* pUnkOuter;
        public GCHandleT<IMetadataStreamProvider> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Counts only references taken through the internal IUnknown.
        /// </summary>
        public int refCount;
    }
}
