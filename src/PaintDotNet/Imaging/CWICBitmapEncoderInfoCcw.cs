/*
 * Exposes a managed IBitmapEncoderInfo to native callers as a COM object that answers for
 * IWICBitmapEncoderInfo, IWICBitmapCodecInfo, IWICComponentInfo and IUnknown. Native calls arrive
 * through the static UnmanagedCallersOnly entry points in the vtables, move to the instance
 * methods, and most are forwarded to shared Impl helpers in CWICComponentInfoCcw and
 * CWICBitmapCodecInfoCcw, which receive this struct by ref. The struct holds two vtable pointers,
 * so it can take part in COM aggregation: the public IUnknown methods delegate to pUnkOuter, and
 * the internal IUnknown owns the reference count. Initialize must run before any call, and
 * FinalRelease runs once when the internal count reaches zero.
 */
#pragma warning disable CS0649
#pragma warning disable CS0169

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;

namespace PaintDotNet.Imaging;

[PaintDotNet.Interop.ComCallableWrapperImpl<TerraFX.Interop.Windows.IWICBitmapEncoderInfo, global::PaintDotNet.Imaging.IBitmapEncoderInfo>]
internal unsafe partial struct CWICBitmapEncoderInfoCcw
    : TerraFX.Interop.Windows.IWICBitmapEncoderInfo.Interface,
        TerraFX.Interop.Windows.IWICBitmapCodecInfo.Interface,
        TerraFX.Interop.Windows.IWICComponentInfo.Interface,
        TerraFX.Interop.Windows.IUnknown.Interface,
        TerraFX.Interop.INativeGuid,
        PaintDotNet.Interop.IComCallableWrapper<global::PaintDotNet.Imaging.IBitmapEncoderInfo>,
        PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Imaging.IBitmapEncoderInfo>
{
    /// <summary>
    /// Fields written by Initialize and read by every call; vtbl is the first field, so the
    /// struct's own address is a valid COM interface pointer whose first slot is the vtable.
    /// </summary>
    private struct GeneratedFields
    {
        /// <summary>
        /// Table for the full IWICBitmapEncoderInfo interface, including the inherited codec info,
        /// component info and IUnknown slots.
        /// </summary>
        public TerraFX.Interop.Windows.IWICBitmapEncoderInfo.Vtbl<CWICBitmapEncoderInfoCcw>* vtbl;
        /// <summary>
        /// Second table for the non-delegating IUnknown; a pointer to this field acts as the
        /// internal IUnknown, and GetThisFromInternalIUnknownThis maps such a pointer back to the
        /// struct start.
        /// </summary>
        public TerraFX.Interop.Windows.IUnknown.Vtbl<CWICBitmapEncoderInfoCcw>* vtblInternalIUnknown;
        /// <summary>
        /// The IUnknown that public QueryInterface, AddRef and Release forward to: the aggregating
        /// outer object if one was given, otherwise this wrapper's own internal IUnknown.
        /// </summary>
        public TerraFX.Interop.Windows.IUnknown* pUnkOuter;
        /// <summary>
        /// Normal (strong) GC handle rented from the shared pool, so the wrapped managed object
        /// stays alive while native code holds the wrapper.
        /// </summary>
        public PaintDotNet.Runtime.GCHandleT<global::PaintDotNet.Imaging.IBitmapEncoderInfo> objectHandle;
        /// <summary>
        /// When true, FinalRelease disposes the wrapped object if it implements IDisposable.
        /// </summary>
        public bool disposeObject;
        /// <summary>
        /// Count changed only by the Interlocked calls in InternalAddRef and InternalRelease;
        /// Initialize sets it to 0.
        /// </summary>
        public int refCount;
    }

    private GeneratedFields generatedFields;

    /// <summary>
    /// The eight component-info methods that follow each pass this struct by ref, plus the raw
    /// native arguments, to a generic helper in CWICComponentInfoCcw, so that one implementation
    /// serves every wrapper type exposing IWICComponentInfo.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetComponentType(TerraFX.Interop.Windows.WICComponentType* pType)
    {
        return CWICComponentInfoCcw.GetComponentTypeImpl<CWICBitmapEncoderInfoCcw>(ref this, pType);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCLSID(System.Guid* pclsid)
    {
        return CWICComponentInfoCcw.GetCLSIDImpl<CWICBitmapEncoderInfoCcw>(ref this, pclsid);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSigningStatus(uint* pStatus)
    {
        return CWICComponentInfoCcw.GetSigningStatusImpl<CWICBitmapEncoderInfoCcw>(ref this, pStatus);
    }

    /// <summary>
    /// The text getters take a buffer length in chars, a buffer, and a pointer for the actual
    /// length, following the usual WIC pattern; the buffer handling itself is done in the shared
    /// helper.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetAuthor(uint cchAuthor, char* wzAuthor, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetAuthorImpl<CWICBitmapEncoderInfoCcw>(ref this, cchAuthor, wzAuthor, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVendorGUID(System.Guid* pguidVendor)
    {
        return CWICComponentInfoCcw.GetVendorGUIDImpl<CWICBitmapEncoderInfoCcw>(ref this, pguidVendor);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVersion(uint cchVersion, char* wzVersion, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetVersionImpl<CWICBitmapEncoderInfoCcw>(ref this, cchVersion, wzVersion, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSpecVersion(uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetSpecVersionImpl<CWICBitmapEncoderInfoCcw>(ref this, cchSpecVersion, wzSpecVersion, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFriendlyName(uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual)
    {
        return CWICComponentInfoCcw.GetFriendlyNameImpl<CWICBitmapEncoderInfoCcw>(ref this, cchFriendlyName, wzFriendlyName, pcchActual);
    }

    /// <summary>
    /// The codec-level methods below go to CWICBitmapCodecInfoCcw helpers in the same way; only
    /// CreateInstance is implemented in this struct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormat(System.Guid* pguidContainerFormat)
    {
        return CWICBitmapCodecInfoCcw.GetContainerFormatImpl<CWICBitmapEncoderInfoCcw>(ref this, pguidContainerFormat);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetPixelFormats(uint cFormats, System.Guid* pguidPixelFormats, uint* pcActual)
    {
        return CWICBitmapCodecInfoCcw.GetPixelFormatsImpl<CWICBitmapEncoderInfoCcw>(ref this, cFormats, pguidPixelFormats, pcActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetColorManagementVersion(uint cchColorManagementVersion, char* wzColorManagementVersion, uint* pcchActual)
    {
        return CWICBitmapCodecInfoCcw.GetColorManagementVersionImpl<CWICBitmapEncoderInfoCcw>(ref this, cchColorManagementVersion, wzColorManagementVersion, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceManufacturer(uint cchDeviceManufacturer, char* wzDeviceManufacturer, uint* pcchActual)
    {
        return CWICBitmapCodecInfoCcw.GetDeviceManufacturerImpl<CWICBitmapEncoderInfoCcw>(ref this, cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceModels(uint cchDeviceModels, char* wzDeviceModels, uint* pcchActual)
    {
        return CWICBitmapCodecInfoCcw.GetDeviceModelsImpl<CWICBitmapEncoderInfoCcw>(ref this, cchDeviceModels, wzDeviceModels, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMimeTypes(uint cchMimeTypes, char* wzMimeTypes, uint* pcchActual)
    {
        return CWICBitmapCodecInfoCcw.GetMimeTypesImpl<CWICBitmapEncoderInfoCcw>(ref this, cchMimeTypes, wzMimeTypes, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFileExtensions(uint cchFileExtensions, char* wzFileExtensions, uint* pcchActual)
    {
        return CWICBitmapCodecInfoCcw.GetFileExtensionsImpl<CWICBitmapEncoderInfoCcw>(ref this, cchFileExtensions, wzFileExtensions, pcchActual);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesSupportAnimation(TerraFX.Interop.Windows.BOOL* pfSupportAnimation)
    {
        return CWICBitmapCodecInfoCcw.DoesSupportAnimationImpl<CWICBitmapEncoderInfoCcw>(ref this, pfSupportAnimation);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesSupportChromakey(TerraFX.Interop.Windows.BOOL* pfSupportChromakey)
    {
        return CWICBitmapCodecInfoCcw.DoesSupportChromakeyImpl<CWICBitmapEncoderInfoCcw>(ref this, pfSupportChromakey);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesSupportLossless(TerraFX.Interop.Windows.BOOL* pfSupportLossless)
    {
        return CWICBitmapCodecInfoCcw.DoesSupportLosslessImpl<CWICBitmapEncoderInfoCcw>(ref this, pfSupportLossless);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesSupportMultiframe(TerraFX.Interop.Windows.BOOL* pfSupportMultiframe)
    {
        return CWICBitmapCodecInfoCcw.DoesSupportMultiframeImpl<CWICBitmapEncoderInfoCcw>(ref this, pfSupportMultiframe);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT MatchesMimeType(char* wzMimeType, TerraFX.Interop.Windows.BOOL* pfMatches)
    {
        return CWICBitmapCodecInfoCcw.MatchesMimeTypeImpl<CWICBitmapEncoderInfoCcw>(ref this, wzMimeType, pfMatches);
    }

    /// <summary>
    /// Builds a managed encoder from the wrapped info object and returns it to the native caller as
    /// an IWICBitmapEncoder pointer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT CreateInstance(TerraFX.Interop.Windows.IWICBitmapEncoder** ppIBitmapEncoder)
    {
        // Any exception is turned into its HResult, and SetException keeps the exception itself
        // for the managed side; nothing may escape, because the caller is native code.
        try
        {
            // Validates the out pointer before it is written, then stores null at once so the
            // caller sees null if anything later throws.
            Validate.IsNotNull(ppIBitmapEncoder, "ppIBitmapEncoder");
            *ppIBitmapEncoder = null;

            using IBitmapEncoder temp_ppIBitmapEncoder = GetObject().CreateInstance();
            // The using declaration disposes the managed encoder on every exit path, after
            // GetIUnknown has written the native interface pointer and produced the HRESULT
            // returned here.
            return PaintDotNet.Interop.ComObject.GetIUnknown<TerraFX.Interop.Windows.IWICBitmapEncoder>(temp_ppIBitmapEncoder, ppIBitmapEncoder);
        }
        catch (Exception e)
        {
            PaintDotNet.Interop.ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// ModuleInitializer makes this run when the module loads, so the factory is registered before
    /// any code in the module can ask for a wrapper.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        System.Guid interfaceId = TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.Windows.IWICBitmapEncoderInfo>();
        // Also registers under the two base interface IIDs, so a request for IWICBitmapCodecInfo
        // or IWICComponentInfo on an IBitmapEncoderInfo finds this same wrapper type.
        Span<System.Guid> additionalRegistrations = stackalloc System.Guid[]
        {
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.Windows.IWICBitmapCodecInfo>(),
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.Windows.IWICComponentInfo>(),
        };

        PaintDotNet.Interop.ComObject.RegisterCcwFactory<CWICBitmapEncoderInfoCcw, global::PaintDotNet.Imaging.IBitmapEncoderInfo>(interfaceId, additionalRegistrations);
    }

    /// <summary>
    /// Static interface member supplying the IID pointer for this wrapper type, obtained from
    /// NativeGuidHelper.
    /// </summary>
    static unsafe System.Guid* TerraFX.Interop.INativeGuid.NativeGuid => PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<CWICBitmapEncoderInfoCcw>();

    /// <summary>
    /// Takes the byte distance from the struct start to vtblInternalIUnknown; with an 8-byte
    /// pointer for vtbl this is 8, and 4 on a 32-bit process. SkipLocalsInit and SkipInit avoid
    /// zeroing a local that is only used for its field addresses; dividing by sizeof(byte) leaves
    /// the value unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        Unsafe.SkipInit(out CWICBitmapEncoderInfoCcw @this);
        return ((nint)(&@this.generatedFields.vtblInternalIUnknown) - (nint)(&@this)) / sizeof(byte);
    }

    /// <summary>
    /// The internal IUnknown pointer addresses the vtblInternalIUnknown field, so subtracting the
    /// offset gives back the struct. For example, a struct at address A has an internal pointer of
    /// A + 8, and A + 8 - 8 = A.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private static CWICBitmapEncoderInfoCcw* GetThisFromInternalIUnknownThis(CWICBitmapEncoderInfoCcw* pInternalIUnknownThis)
    {
        return (CWICBitmapEncoderInfoCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Must run on the wrapper's final storage before any native call, because it installs the
    /// vtables that native callers read. The count starts at 0, and any first reference is taken
    /// elsewhere.
    /// </summary>
    public HRESULT Initialize(TerraFX.Interop.Windows.IUnknown* pUnkOuter, global::PaintDotNet.Imaging.IBitmapEncoderInfo @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;
        // Without an outer object the wrapper aggregates to itself: public IUnknown calls go
        // through the internal vtable, so there is one reference count either way.
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        // Only the handle rental is guarded. On failure the exception is tunnelled and its HResult
        // returned, and the fields written above stay as set.
        try
        {
            this.generatedFields.objectHandle = PaintDotNet.Runtime.GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception e)
        {
            PaintDotNet.Interop.ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }

        return HRESULT.S_OK;
    }

    /// <summary>
    /// Runs from InternalRelease when the count drops to zero. Failures during disposal end the
    /// process through FailFastException rather than return to native code.
    /// </summary>
    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception e)
        {
            throw new PaintDotNet.FailFastException(e);
        }

        // Only objects handed over with disposeObject set are disposed here; others stay owned by
        // their managed creator.
        if (this.generatedFields.disposeObject)
        {
            try
            {
                (this.GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                throw new PaintDotNet.FailFastException(e);
            }
        }

        // Gives the GC handle back to the pool and clears the outer pointer before FreeComObject.
        // After this, GetObject and the IUnknown methods must not be used on this wrapper.
        PaintDotNet.Runtime.GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        this.generatedFields.pUnkOuter = null;
        PaintDotNet.Interop.ComObject.FreeComObject(ref this);
    }

    /// <summary>
    /// Unsafe.AsPointer on ref this is only meaningful while the struct sits in memory that does
    /// not move, as the native pointers handed out for it also assume.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private CWICBitmapEncoderInfoCcw* GetThis()
    {
        return (CWICBitmapEncoderInfoCcw*)Unsafe.AsPointer(ref this);
    }

    /// <summary>
    /// Reads the target of the GC handle, so it is valid only between a successful Initialize and
    /// FinalRelease.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public global::PaintDotNet.Imaging.IBitmapEncoderInfo GetObject()
    {
        return this.generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// The three public IUnknown methods delegate to pUnkOuter, which is either the aggregating
    /// object or this wrapper's internal IUnknown, so native callers of any interface share one
    /// identity and one reference count.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(System.Guid* riid, void** ppvObject)
    {
        return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return this.generatedFields.pUnkOuter->AddRef();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return this.generatedFields.pUnkOuter->Release();
    }

    /// <summary>
    /// Native callers enter through these static UnmanagedCallersOnly functions, whose addresses
    /// fill the vtable. CallConvMemberFunction gives them the C++ member-call convention, with the
    /// interface pointer passed first as pThis.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int QueryInterface(CWICBitmapEncoderInfoCcw* pThis, System.Guid* arg1, void** arg2)
    {
        return pThis->QueryInterface(arg1, arg2);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static uint AddRef(CWICBitmapEncoderInfoCcw* pThis)
    {
        return pThis->AddRef();
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static uint Release(CWICBitmapEncoderInfoCcw* pThis)
    {
        return pThis->Release();
    }

    /// <summary>
    /// Each entry point below has the same shape: it calls the matching instance method on pThis
    /// and returns its HRESULT as int for the native signature.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetComponentType(CWICBitmapEncoderInfoCcw* pThis, TerraFX.Interop.Windows.WICComponentType* arg1)
    {
        return pThis->GetComponentType(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetCLSID(CWICBitmapEncoderInfoCcw* pThis, System.Guid* arg1)
    {
        return pThis->GetCLSID(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetSigningStatus(CWICBitmapEncoderInfoCcw* pThis, uint* arg1)
    {
        return pThis->GetSigningStatus(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetAuthor(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetAuthor(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetVendorGUID(CWICBitmapEncoderInfoCcw* pThis, System.Guid* arg1)
    {
        return pThis->GetVendorGUID(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetVersion(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetVersion(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetSpecVersion(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetSpecVersion(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetFriendlyName(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetFriendlyName(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetContainerFormat(CWICBitmapEncoderInfoCcw* pThis, System.Guid* arg1)
    {
        return pThis->GetContainerFormat(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetPixelFormats(CWICBitmapEncoderInfoCcw* pThis, uint arg1, System.Guid* arg2, uint* arg3)
    {
        return pThis->GetPixelFormats(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetColorManagementVersion(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetColorManagementVersion(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetDeviceManufacturer(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetDeviceManufacturer(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetDeviceModels(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetDeviceModels(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetMimeTypes(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetMimeTypes(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int GetFileExtensions(CWICBitmapEncoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
    {
        return pThis->GetFileExtensions(arg1, arg2, arg3);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int DoesSupportAnimation(CWICBitmapEncoderInfoCcw* pThis, TerraFX.Interop.Windows.BOOL* arg1)
    {
        return pThis->DoesSupportAnimation(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int DoesSupportChromakey(CWICBitmapEncoderInfoCcw* pThis, TerraFX.Interop.Windows.BOOL* arg1)
    {
        return pThis->DoesSupportChromakey(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int DoesSupportLossless(CWICBitmapEncoderInfoCcw* pThis, TerraFX.Interop.Windows.BOOL* arg1)
    {
        return pThis->DoesSupportLossless(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int DoesSupportMultiframe(CWICBitmapEncoderInfoCcw* pThis, TerraFX.Interop.Windows.BOOL* arg1)
    {
        return pThis->DoesSupportMultiframe(arg1);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int MatchesMimeType(CWICBitmapEncoderInfoCcw* pThis, char* arg1, TerraFX.Interop.Windows.BOOL* arg2)
    {
        return pThis->MatchesMimeType(arg1, arg2);
    }

    /// <summary>
    /// Native entry for CreateInstance; the instance method catches and converts all exceptions,
    /// which cannot cross an UnmanagedCallersOnly boundary.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int CreateInstance(CWICBitmapEncoderInfoCcw* pThis, TerraFX.Interop.Windows.IWICBitmapEncoder** arg1)
    {
        return pThis->CreateInstance(arg1);
    }

    /// <summary>
    /// Interlocked keeps the count right when several native threads AddRef at once; the returned
    /// value is the new count.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    /// <summary>
    /// Only the call that takes the count from 1 to 0 runs FinalRelease. The value returned is the
    /// count just after the decrement.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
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
    /// These three entries are reached through vtblInternalIUnknown, so pInternalIUnknownThis
    /// points at that field rather than at the struct start and must be converted first.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static int InternalQueryInterface(CWICBitmapEncoderInfoCcw* pInternalIUnknownThis, System.Guid* riid, void** ppvObject)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static uint InternalAddRef(CWICBitmapEncoderInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    private static uint InternalRelease(CWICBitmapEncoderInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }

    /// <summary>
    /// Static readonly initializers run in the order written, so both vtables exist before any
    /// instance can be initialized, and one pair of tables is shared by every instance.
    /// </summary>
    private static readonly TerraFX.Interop.Windows.IWICBitmapEncoderInfo.Vtbl<CWICBitmapEncoderInfoCcw>* vtblStatic = CreateVtbl();
    private static readonly TerraFX.Interop.Windows.IUnknown.Vtbl<CWICBitmapEncoderInfoCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// Computed once per process and used by GetThisFromInternalIUnknownThis on each internal
    /// IUnknown call.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
}
