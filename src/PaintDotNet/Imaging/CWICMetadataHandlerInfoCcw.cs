/*
 * Exposes a managed IMetadataHandlerInfo object to native code as a WIC IWICMetadataHandlerInfo
 * COM object whose first field is a vtable pointer. A native call enters through an
 * UnmanagedCallersOnly static that takes the struct pointer and calls the instance method. That
 * method either forwards to the shared CWICComponentInfoCcw helpers or to the Impl methods here,
 * which read the wrapped object through a GCHandle and turn exceptions into HRESULTs via
 * ExceptionTunnel. Public IUnknown calls go to pUnkOuter, which is the struct's own internal
 * IUnknown when it is not aggregated, so the internal reference count controls lifetime.
 * Initialize must run before any call, and FinalRelease runs when that count reaches zero.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICMetadataHandlerInfo, IMetadataHandlerInfo>]
internal unsafe partial struct CWICMetadataHandlerInfoCcw
    : IWICMetadataHandlerInfo.Interface,
      IWICComponentInfo.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IMetadataHandlerInfo>,
      IComGetObject<IMetadataHandlerInfo>
{
    /// <summary>
    /// The only instance field, so the struct's layout is exactly GeneratedFields: a pointer to the
    /// struct is also a pointer to its main vtable slot, as COM expects of an interface pointer.
    /// </summary>
    private GeneratedFields generatedFields;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetComponentType(WICComponentType* pType)
    {
        // The IWICComponentInfo members reuse the CWICComponentInfoCcw implementations; passing
        // this by reference lets them reach the same wrapped object through IComGetObject.
        return CWICComponentInfoCcw.GetComponentTypeImpl(ref this, pType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCLSID(Guid* pclsid)
    {
        return CWICComponentInfoCcw.GetCLSIDImpl(ref this, pclsid);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSigningStatus(uint* pStatus)
    {
        return CWICComponentInfoCcw.GetSigningStatusImpl(ref this, pStatus);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetAuthor(uint cchAuthor, char* wzAuthor, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetAuthorImpl(ref this, cchAuthor, wzAuthor, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVendorGUID(Guid* pguidVendor)
    {
        return CWICComponentInfoCcw.GetVendorGUIDImpl(ref this, pguidVendor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVersion(uint cchVersion, char* wzVersion, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetVersionImpl(ref this, cchVersion, wzVersion, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSpecVersion(uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetSpecVersionImpl(ref this, cchSpecVersion, wzSpecVersion, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFriendlyName(uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetFriendlyNameImpl(ref this, cchFriendlyName, wzFriendlyName, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataFormat(Guid* pguidMetadataFormat) => GetMetadataFormatImpl(ref this, pguidMetadataFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormats(uint cContainerFormats, Guid* pguidContainerFormats, uint* pcchActual) => GetContainerFormatsImpl(ref this, cContainerFormats, pguidContainerFormats, pcchActual);

    /// <summary>
    /// Generic over TSelf so any wrapper struct exposing an IMetadataHandlerInfo can share it. It
    /// follows a size-then-fill pattern. With 3 formats, a call with capacity 0 and a null buffer
    /// returns S_OK and count 3. A later call with capacity 3 copies all three. Capacity 2 returns
    /// WINCODEC_ERR_INSUFFICIENTBUFFER with the count still set to 3.
    /// </summary>
    internal static HRESULT GetContainerFormatsImpl<TSelf>(ref TSelf self, uint cContainerFormats, Guid* pguidContainerFormats, uint* pcchActual)
        where TSelf : unmanaged, IComGetObject<IMetadataHandlerInfo>
    {
        // The count pointer is mandatory even for a fill call, because the count is reported in
        // every success path and in the too-small case.
        if (pcchActual == null)
        {
            return HRESULT.E_INVALIDARG;
        }

        *pcchActual = 0;

        // A non-zero capacity promises a buffer. Only a zero capacity may come with a null buffer,
        // which marks a pure size query.
        if (cContainerFormats != 0 && pguidContainerFormats == null)
        {
            return HRESULT.E_INVALIDARG;
        }

        try
        {
            // The count is published before any copying, so a caller whose buffer is too small
            // still learns how many entries to allocate.
            var formats = self.GetObject().ContainerFormats;
            int length = formats.Count;
            *pcchActual = (uint)length;

            if (pguidContainerFormats == null)
            {
                return HRESULT.S_OK;
            }

            // Nothing is written into a short buffer. A non-null buffer with capacity 0 also lands
            // here whenever there is at least one format.
            if (cContainerFormats < length)
            {
                return HRESULT.WINCODEC_ERR_INSUFFICIENTBUFFER;
            }

            for (int i = 0; i < length; ++i)
            {
                // Entries are written in list order, with each ContainerFormat converted to its
                // Guid form.
                Guid* pOutput = pguidContainerFormats + i;
                ContainerFormat input = formats[i];
                *pOutput = (Guid)input;
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            // The managed exception is kept for the managed side and its HResult goes to the
            // native caller; the count may already have been set before the throw.
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceManufacturer(uint cchDeviceManufacturer, char* wzDeviceManufacturer, uint* pcchActual) => GetDeviceManufacturerImpl(ref this, cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);

    /// <summary>
    /// Argument checks and truncation rules are left to CWICCcwHelpers.CopyString, which receives
    /// the manufacturer string from the wrapped object.
    /// </summary>
    internal static HRESULT GetDeviceManufacturerImpl<TSelf>(ref TSelf self, uint cchDeviceManufacturer, char* wzDeviceManufacturer, uint* pcchActual)
        where TSelf : unmanaged, IComGetObject<IMetadataHandlerInfo>
    {
        try
        {
            return CWICCcwHelpers.CopyString(self.GetObject().DeviceManufacturer, cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceModels(uint cchDeviceModels, char* wzDeviceModels, uint* pcchActual) => GetDeviceModelsImpl(cchDeviceModels, wzDeviceModels, pcchActual);

    /// <summary>
    /// Always reports an empty string through CopyString without touching the wrapped object, so it
    /// needs no instance or exception handling.
    /// </summary>
    internal static HRESULT GetDeviceModelsImpl(uint cchDeviceModels, char* wzDeviceModels, uint* pcchActual)
    {
        return CWICCcwHelpers.CopyString(string.Empty, cchDeviceModels, wzDeviceModels, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesRequireFullStream(BOOL* pfRequiresFullStream) => DoesRequireFullStreamImpl(ref this, pfRequiresFullStream);

    /// <summary>
    /// A null output pointer returns E_POINTER. The output is set to false before the object is
    /// read, so a throwing getter leaves a defined false value beside the failure code.
    /// </summary>
    internal static HRESULT DoesRequireFullStreamImpl<TSelf>(ref TSelf self, BOOL* pfRequiresFullStream)
        where TSelf : unmanaged, IComGetObject<IMetadataHandlerInfo>
    {
        if (pfRequiresFullStream == null)
        {
            return HRESULT.E_POINTER;
        }

        *pfRequiresFullStream = false;

        try
        {
            *pfRequiresFullStream = self.GetObject().RequiresFullStream;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesSupportPadding(BOOL* pfSupportsPadding) => DoesSupportPaddingImpl(ref this, pfSupportsPadding);

    /// <summary>
    /// Same pattern as DoesRequireFullStreamImpl: E_POINTER on null, false written first, then the
    /// object's SupportsPadding value.
    /// </summary>
    internal static HRESULT DoesSupportPaddingImpl<TSelf>(ref TSelf self, BOOL* pfSupportsPadding)
        where TSelf : unmanaged, IComGetObject<IMetadataHandlerInfo>
    {
        if (pfSupportsPadding == null)
        {
            return HRESULT.E_POINTER;
        }

        *pfSupportsPadding = false;

        try
        {
            *pfSupportsPadding = self.GetObject().SupportsPadding;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesRequireFixedSize(BOOL* pfFixedSize) => DoesRequireFixedSizeImpl(ref this, pfFixedSize);

    /// <summary>
    /// Same pattern again, reporting the object's RequiresFixedSize value.
    /// </summary>
    internal static HRESULT DoesRequireFixedSizeImpl<TSelf>(ref TSelf self, BOOL* pfFixedSize)
        where TSelf : unmanaged, IComGetObject<IMetadataHandlerInfo>
    {
        if (pfFixedSize == null)
        {
            return HRESULT.E_POINTER;
        }

        *pfFixedSize = false;

        try
        {
            *pfFixedSize = self.GetObject().RequiresFixedSize;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Runs once when the module is loaded, so the factory exists before any wrapper is requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<IWICMetadataHandlerInfo>();
        // IWICMetadataHandlerInfo derives from IWICComponentInfo, so the same vtable also answers
        // requests for the base interface's IID.
        Guid iid2 = __uuidof<IWICComponentInfo>();

        ComObject.RegisterCcwFactory<CWICMetadataHandlerInfoCcw, IMetadataHandlerInfo>(
            iid, [iid2]);
    }

    /// <summary>
    /// Gives the IID pointer for this wrapper type through NativeGuidHelper.
    /// </summary>
    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICMetadataHandlerInfoCcw>();

    /// <summary>
    /// Only field addresses of the uninitialised local are used, never their contents, so skipping
    /// initialisation is harmless. Because vtbl is a pointer placed first, the result is the size
    /// of one pointer: 8 on a 64-bit process.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        Unsafe.SkipInit(out CWICMetadataHandlerInfoCcw dummy);
        return (nint)(&dummy.generatedFields.vtblInternalIUnknown) - (nint)(&dummy);
    }

    /// <summary>
    /// The internal IUnknown entry points receive the address of vtblInternalIUnknown rather than
    /// of the struct. Subtracting the stored offset recovers the struct: an internal pointer at
    /// 0x1008 with offset 8 gives 0x1000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICMetadataHandlerInfoCcw* GetThisFromInternalIUnknownThis(CWICMetadataHandlerInfoCcw* pInternalIUnknownThis)
    {
        return (CWICMetadataHandlerInfoCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Installs both vtables, records the outer unknown and ownership flag, and pins the wrapped
    /// object's lifetime with a Normal GCHandle rented from the shared pool. If renting throws, the
    /// exception's HRESULT is returned and refCount stays 0.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IMetadataHandlerInfo @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero, so the first AddRef through the internal IUnknown brings it to
        // 1.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        // Without an outer object, public QueryInterface, AddRef and Release loop back to this
        // struct's own internal IUnknown, so the wrapper counts its own references.
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return HRESULT.S_OK;
    }

    /// <summary>
    /// Teardown order matters. OnFinalRelease runs first, then the optional dispose while the
    /// handle can still reach the object, then the handle goes back to the pool, and the memory is
    /// freed last. Exceptions here become FailFastException instead of returning to native code.
    /// </summary>
    private void FinalRelease()
    {
        try
        {
            OnFinalRelease();
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        // The wrapped object is disposed only when Initialize was told the wrapper owns it.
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

        // The handle is returned only after disposal, because GetObject reads through it.
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;

        // After this call the struct's memory is released, so no field may be read or written
        // afterwards.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICMetadataHandlerInfoCcw* GetThis() => (CWICMetadataHandlerInfoCcw*)Unsafe.AsPointer(ref this);

    /// <summary>
    /// Valid only between a successful Initialize and FinalRelease, while the handle still refers
    /// to the wrapped object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0011:Add braces", Justification = "Allow expression-bodied method")]
    public IMetadataHandlerInfo GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// Identity and counting belong to pUnkOuter: the aggregating object when there is one,
    /// otherwise this wrapper's internal IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        return (*generatedFields.pUnkOuter).QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return (*generatedFields.pUnkOuter).AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return (*generatedFields.pUnkOuter).Release();
    }

    /// <summary>
    /// Native entry points for the main vtable. pThis is the interface pointer, which equals the
    /// struct address because vtbl is the first field. Each forwards to the instance method and
    /// returns its HRESULT as an int.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CWICMetadataHandlerInfoCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)(pThis->QueryInterface(arg1, arg2));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CWICMetadataHandlerInfoCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CWICMetadataHandlerInfoCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetComponentType(CWICMetadataHandlerInfoCcw* pThis, WICComponentType* arg1)
    {
        return (int)(pThis->GetComponentType(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetCLSID(CWICMetadataHandlerInfoCcw* pThis, Guid* arg1)
    {
        return (int)(pThis->GetCLSID(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetSigningStatus(CWICMetadataHandlerInfoCcw* pThis, uint* arg1)
    {
        return (int)(pThis->GetSigningStatus(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetAuthor(CWICMetadataHandlerInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return (int)(pThis->GetAuthor(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetVendorGUID(CWICMetadataHandlerInfoCcw* pThis, Guid* arg1)
    {
        return (int)(pThis->GetVendorGUID(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetVersion(CWICMetadataHandlerInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return (int)(pThis->GetVersion(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetSpecVersion(CWICMetadataHandlerInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return (int)(pThis->GetSpecVersion(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetFriendlyName(CWICMetadataHandlerInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return (int)(pThis->GetFriendlyName(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetMetadataFormat(CWICMetadataHandlerInfoCcw* pThis, Guid* arg1)
    {
        return (int)(pThis->GetMetadataFormat(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetContainerFormats(CWICMetadataHandlerInfoCcw* pThis, uint arg1, Guid* arg2, uint* arg3)
    {
        return (int)(pThis->GetContainerFormats(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetDeviceManufacturer(CWICMetadataHandlerInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return (int)(pThis->GetDeviceManufacturer(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetDeviceModels(CWICMetadataHandlerInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return (int)(pThis->GetDeviceModels(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int DoesRequireFullStream(CWICMetadataHandlerInfoCcw* pThis, BOOL* arg1)
    {
        return (int)(pThis->DoesRequireFullStream(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int DoesSupportPadding(CWICMetadataHandlerInfoCcw* pThis, BOOL* arg1)
    {
        return (int)(pThis->DoesSupportPadding(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int DoesRequireFixedSize(CWICMetadataHandlerInfoCcw* pThis, BOOL* arg1)
    {
        return (int)(pThis->DoesRequireFixedSize(arg1));
    }

    /// <summary>
    /// Interlocked keeps the count correct when native callers AddRef from several threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    /// <summary>
    /// Exactly one caller sees the decrement reach zero, and only that caller runs FinalRelease.
    /// The local copy is returned because the struct has already been freed by then.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);

        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    /// <summary>
    /// Entry points of the second vtable. They first step back from the vtblInternalIUnknown field
    /// to the struct start, then use the real reference count.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CWICMetadataHandlerInfoCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)(GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject));
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CWICMetadataHandlerInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CWICMetadataHandlerInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }

    /// <summary>
    /// Both vtables are built once per type and shared by every instance, and each instance stores
    /// only pointers to them.
    /// </summary>
    private static readonly IWICMetadataHandlerInfo.Vtbl<CWICMetadataHandlerInfoCcw>* vtblStatic = CreateVtbl();

    private static readonly IUnknown.Vtbl<CWICMetadataHandlerInfoCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// The field offset is fixed for the type, so it is computed once and reused on every internal
    /// IUnknown call.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// Field order is part of the binary layout. vtbl must stay first so struct and interface
    /// pointers coincide, and vtblInternalIUnknown's position sets offsetof_vtblInternalIUnknown.
    /// </summary>
    private struct GeneratedFields
    {
        public IWICMetadataHandlerInfo.Vtbl<CWICMetadataHandlerInfoCcw>* vtbl;
        public IUnknown.Vtbl<CWICMetadataHandlerInfoCcw>* vtblInternalIUnknown;
        /// <summary>
        /// Target of the public IUnknown methods. It is set to null during FinalRelease, just
        /// before the memory is freed.
        /// </summary>
        public IUnknown* pUnkOuter;
        /// <summary>
        /// Pooled GCHandle that keeps the wrapped object reachable while native references exist.
        /// </summary>
        public GCHandleT<IMetadataHandlerInfo> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Signed so that reaching zero is checked on the value Interlocked returns.
        /// </summary>
        public int refCount;
    }
}
