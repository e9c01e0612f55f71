/*
 * Exposes a managed IMetadataReaderInfo to native WIC code as an IWICMetadataReaderInfo COM
 * object, laid out as a plain struct whose address is the COM interface pointer. Native calls
 * arrive through static UnmanagedCallersOnly thunks that forward to instance methods. Those
 * methods either delegate to shared helpers on CWICComponentInfoCcw and
 * CWICMetadataHandlerInfoCcw, or, for GetPatterns, MatchesPattern and CreateInstance, marshal data
 * themselves. Public IUnknown calls go to pUnkOuter, while a second, internal IUnknown vtable owns
 * the reference count. Initialize must run before any other call, and FinalRelease runs when the
 * internal count falls to zero.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[global::PaintDotNet.Interop.ComCallableWrapperImpl<
    global::TerraFX.Interop.Windows.IWICMetadataReaderInfo,
    IMetadataReaderInfo
>]
unsafe partial struct CWICMetadataReaderInfoCcw
    : IWICMetadataReaderInfo.Interface,
    INativeGuid,
    IComCallableWrapper<IMetadataReaderInfo>,
    IComGetObject<IMetadataReaderInfo>
{
    /// <summary>
    /// vtbl is the first field and generatedFields is the only instance field, so the struct's
    /// address is also the address of the public vtable pointer. That is why every public thunk can
    /// take the struct pointer directly as pThis.
    /// </summary>
    private struct GeneratedFields
    {
        public IWICMetadataReaderInfo.Vtbl<CWICMetadataReaderInfoCcw>* vtbl;
        /// <summary>
        /// The address of this field serves as a second interface pointer for the internal
        /// IUnknown, and GetThisFromInternalIUnknownThis maps it back to the struct start.
        /// </summary>
        public IUnknown.Vtbl<CWICMetadataReaderInfoCcw>* vtblInternalIUnknown;
        /// <summary>
        /// The controlling IUnknown that all public QueryInterface, AddRef and Release calls
        /// forward to. It is the outer object when aggregated, and otherwise whatever
        /// GetInternalIUnknown returns.
        /// </summary>
        public IUnknown* pUnkOuter;
        /// <summary>
        /// A GC handle rented from the shared pool that keeps the managed implementation reachable
        /// while native code holds the wrapper. GetObject reads its Target.
        /// </summary>
        public GCHandleT<IMetadataReaderInfo> objectHandle;
        /// <summary>
        /// Set by Initialize; when true, FinalRelease disposes the wrapped object before returning
        /// the handle.
        /// </summary>
        public bool disposeObject;
        /// <summary>
        /// Changed only through Interlocked in InternalAddRef and InternalRelease, and reset to 0
        /// by Initialize.
        /// </summary>
        public int refCount;
    }

    private GeneratedFields generatedFields;

    /// <summary>
    /// These vtable pointers are created once per type and shared by every instance; Initialize
    /// copies them into each instance's fields.
    /// </summary>
    private static readonly IWICMetadataReaderInfo.Vtbl<CWICMetadataReaderInfoCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CWICMetadataReaderInfoCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once, because the field offset is fixed by the struct layout.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// The IWICComponentInfo members pass ref this to generic static helpers, which can then reach
    /// the wrapped object through this type's members.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetComponentType(WICComponentType* pType)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetComponentTypeImpl<CWICMetadataReaderInfoCcw>(ref this, pType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCLSID(Guid* pclsid)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetCLSIDImpl<CWICMetadataReaderInfoCcw>(ref this, pclsid);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSigningStatus(uint* pStatus)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetSigningStatusImpl<CWICMetadataReaderInfoCcw>(ref this, pStatus);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetAuthor(uint cchAuthor, char* wzAuthor, uint* pcchActual)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetAuthorImpl<CWICMetadataReaderInfoCcw>(ref this, cchAuthor, wzAuthor, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVendorGUID(Guid* pguidVendor)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetVendorGUIDImpl<CWICMetadataReaderInfoCcw>(ref this, pguidVendor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVersion(uint cchVersion, char* wzVersion, uint* pcchActual)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetVersionImpl<CWICMetadataReaderInfoCcw>(ref this, cchVersion, wzVersion, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSpecVersion(uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetSpecVersionImpl<CWICMetadataReaderInfoCcw>(ref this, cchSpecVersion, wzSpecVersion, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFriendlyName(uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual)
    {
        return global::PaintDotNet.Imaging.CWICComponentInfoCcw.GetFriendlyNameImpl<CWICMetadataReaderInfoCcw>(ref this, cchFriendlyName, wzFriendlyName, pcchActual);
    }

    /// <summary>
    /// The IWICMetadataHandlerInfo members follow the same pattern, using the helpers on
    /// CWICMetadataHandlerInfoCcw.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataFormat(Guid* pguidMetadataFormat)
    {
        return global::PaintDotNet.Imaging.CWICMetadataHandlerInfoCcw.GetMetadataFormatImpl<CWICMetadataReaderInfoCcw>(ref this, pguidMetadataFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormats(uint cContainerFormats, Guid* pguidContainerFormats, uint* pcchActual)
    {
        return global::PaintDotNet.Imaging.CWICMetadataHandlerInfoCcw.GetContainerFormatsImpl<CWICMetadataReaderInfoCcw>(ref this, cContainerFormats, pguidContainerFormats, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceManufacturer(uint cchDeviceManufacturer, char* wzDeviceManufacturer, uint* pcchActual)
    {
        return global::PaintDotNet.Imaging.CWICMetadataHandlerInfoCcw.GetDeviceManufacturerImpl<CWICMetadataReaderInfoCcw>(ref this, cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceModels(uint cchDeviceModels, char* wzDeviceModels, uint* pcchActual)
    {
        // Unlike its siblings, this call passes no ref this, so its result cannot depend on the
        // wrapped object.
        return global::PaintDotNet.Imaging.CWICMetadataHandlerInfoCcw.GetDeviceModelsImpl(cchDeviceModels, wzDeviceModels, pcchActual);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesRequireFullStream(BOOL* pfRequiresFullStream)
    {
        return global::PaintDotNet.Imaging.CWICMetadataHandlerInfoCcw.DoesRequireFullStreamImpl<CWICMetadataReaderInfoCcw>(ref this, pfRequiresFullStream);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesSupportPadding(BOOL* pfSupportsPadding)
    {
        return global::PaintDotNet.Imaging.CWICMetadataHandlerInfoCcw.DoesSupportPaddingImpl<CWICMetadataReaderInfoCcw>(ref this, pfSupportsPadding);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesRequireFixedSize(BOOL* pfFixedSize)
    {
        return global::PaintDotNet.Imaging.CWICMetadataHandlerInfoCcw.DoesRequireFixedSizeImpl<CWICMetadataReaderInfoCcw>(ref this, pfFixedSize);
    }

    /// <summary>
    /// Follows a two-call size protocol: a call with a null pPattern reports the count and byte
    /// size, then a call with a buffer of at least that size receives the data.
    /// </summary>
    public HRESULT GetPatterns(Guid* guidContainerFormat, uint cbSize, WICMetadataPattern* pPattern, uint* pcCount, uint* pcbActual)
    {
        // pPattern may be null, but the container format and both output counters are required.
        if (guidContainerFormat is null || pcCount is null || pcbActual is null)
        {
            return E_INVALIDARG;
        }

        *pcCount = 0;
        *pcbActual = 0;

        // Both counters are zeroed before the try block, so a failure before they are computed
        // leaves them at zero.
        try
        {
            // Reads the native GUID by reinterpreting the pointer as a ContainerFormat.
            var containerFormat = *(ContainerFormat*)guidContainerFormat;
            var patterns = GetObject().GetPatterns(in containerFormat);
            // The buffer holds an array of WICMetadataPattern structs, followed by each pattern's
            // bytes and then its mask bytes. For two patterns of lengths 4 and 8, the size is 2 *
            // sizeof(WICMetadataPattern) + 4*2 + 8*2, which is 2 * sizeof + 24. Any overflow
            // throws OverflowException, which the general catch below reports.
            var totalSize = checked((uint)(patterns.Count * sizeof(WICMetadataPattern)));
            for (int i = 0; i < patterns.Count; ++i)
            {
                var pattern = patterns[i];
                totalSize = checked(totalSize + ((uint)pattern.Length * 2u));
            }

            *pcCount = (uint)patterns.Count;
            *pcbActual = totalSize;

            // This is a size query: the counters are already filled, so nothing is written.
            if (pPattern is null)
            {
                return S_OK;
            }
            else if (cbSize < totalSize)
            {
                // The counters still report the needed size, so the caller can retry with a larger
                // buffer.
                return WINCODEC_ERR_INSUFFICIENTBUFFER;
            }

            // Pointer arithmetic on WICMetadataPattern* steps by whole structs, so p starts at the
            // first byte after the struct array.
            byte* p = (byte*)(pPattern + patterns.Count);
            for (int i = 0; i < patterns.Count; ++i)
            {
                var pattern = patterns[i];
                int length = pattern.Length;
                byte* patternPointer = p;
                // The mask bytes sit directly after the same pattern's bytes and have the same
                // length.
                byte* maskPointer = p + length;

                pattern.Pattern.Span.CopyTo(new Span<byte>(patternPointer, length));
                pattern.Mask.Span.CopyTo(new Span<byte>(maskPointer, length));

                // Moves p past both the pattern and mask blocks to where the next pattern's bytes
                // begin.
                p += 2 * length;

                WICMetadataPattern* pPatternCurrent = pPattern + i;
                // A negative Position throws OverflowException in the checked conversion rather
                // than wrapping to a huge offset.
                pPatternCurrent->Position.QuadPart = checked((ulong)pattern.Position);
                pPatternCurrent->Length = (uint)length;
                pPatternCurrent->Pattern = patternPointer;
                pPatternCurrent->Mask = maskPointer;
                // When DataOffset has no value, ulong.MaxValue is written in its place.
                pPatternCurrent->DataOffset.QuadPart = pattern.DataOffset.HasValue ? checked((ulong)pattern.DataOffset.Value) : ulong.MaxValue;
            }

            return S_OK;
        }
        catch (ImagingComponentNotFoundException e)
        {
            // This exception type returns its HResult without being recorded in ExceptionTunnel.
            return e.HResult;
        }
        catch (Exception e)
        {
            // Any other exception is recorded with ExceptionTunnel.SetException before its HResult
            // is returned to native code.
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    /// <summary>
    /// All three pointers are required, and *pfMatches is set to FALSE first so that any failure
    /// reports no match.
    /// </summary>
    public HRESULT MatchesPattern(Guid* guidContainerFormat, IStream* pIStream, BOOL* pfMatches)
    {
        if (guidContainerFormat is null || pIStream is null || pfMatches is null)
        {
            return E_INVALIDARG;
        }

        *pfMatches = FALSE;

        try
        {
            var containerFormat = *(ContainerFormat*)guidContainerFormat;
            // The native stream is wrapped only for this call; the using declaration disposes the
            // wrapper when the method returns.
            using var stream = new ComStream(pIStream);
            *pfMatches = GetObject().MatchesPattern(in containerFormat, stream);
            return S_OK;
        }
        catch (ImagingComponentNotFoundException e)
        {
            return e.HResult;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    /// <summary>
    /// A null out pointer returns E_POINTER here, whereas the other methods return E_INVALIDARG for
    /// null arguments.
    /// </summary>
    public HRESULT CreateInstance(IWICMetadataReader** ppIReader)
    {
        if (ppIReader is null)
        {
            return E_POINTER;
        }

        *ppIReader = null;

        try
        {
            // The managed reader is disposed when the method returns, after ComObject.GetIUnknown
            // has already written *ppIReader. This method has no separate catch for
            // ImagingComponentNotFoundException, so that exception is also recorded in
            // ExceptionTunnel.
            using var obj = GetObject().CreateInstance();
            return ComObject.GetIUnknown<IWICMetadataReader>((object)obj, ppIReader);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    /// <summary>
    /// Runs when the module loads and registers this struct as the wrapper factory for
    /// IMetadataReaderInfo. The primary IID is IWICMetadataReaderInfo, and the IIDs of its base
    /// interfaces, IWICMetadataHandlerInfo and IWICComponentInfo, are passed as extra interface
    /// IIDs.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ReadOnlySpan<Guid> extraInterfaceIids =
        [
            __uuidof<IWICMetadataHandlerInfo>(),
            __uuidof<IWICComponentInfo>()
        ];

        ComObject.RegisterCcwFactory<
            CWICMetadataReaderInfoCcw,
            IMetadataReaderInfo>(
            __uuidof<IWICMetadataReaderInfo>(),
            extraInterfaceIids);
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICMetadataReaderInfoCcw>();

    /// <summary>
    /// The local is used only for address arithmetic and its contents are never read, so skipping
    /// initialization is harmless. The result is the byte distance from the struct start to
    /// vtblInternalIUnknown.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CWICMetadataReaderInfoCcw ccw;
        Unsafe.SkipInit(out ccw);
        return (byte*)&ccw.generatedFields.vtblInternalIUnknown - (byte*)&ccw;
    }

    /// <summary>
    /// Native code calls the internal vtable with a pointer to the vtblInternalIUnknown field, so
    /// subtracting the offset recovers the struct. For example, with 8-byte pointers the field sits
    /// 8 bytes in, so an internal pointer of 0x1008 maps back to 0x1000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICMetadataReaderInfoCcw* GetThisFromInternalIUnknownThis(CWICMetadataReaderInfoCcw* pInternalIUnknownThis)
    {
        return (CWICMetadataReaderInfoCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Starts refCount at 0, so the caller must take the first reference. If renting the handle
    /// fails, the vtables and pUnkOuter are already set but objectHandle is not, and the error
    /// HRESULT is returned.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IMetadataReaderInfo @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        // Without an outer object, the wrapper uses GetInternalIUnknown as its controlling
        // unknown, so public IUnknown calls still have a target.
        if (pUnkOuter is null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent<IMetadataReaderInfo>(@object, GCHandleType.Normal);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }

        return S_OK;
    }

    /// <summary>
    /// The order of steps matters. The object is disposed first while the handle is still valid,
    /// because GetObject reads through it. Then the handle is returned to the pool and pUnkOuter is
    /// cleared. FreeComObject comes last, because the struct is not touched after it.
    /// </summary>
    private void FinalRelease()
    {
        if (generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception e)
            {
                // A throwing Dispose is wrapped in FailFastException rather than letting the
                // original exception escape from Release.
                throw new FailFastException(e);
            }
        }

        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICMetadataReaderInfoCcw* GetThis()
    {
        return (CWICMetadataReaderInfoCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataReaderInfo GetObject()
    {
        return generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// Forwarding to the controlling unknown means that, under aggregation, the outer object
    /// decides interface identity and lifetime.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return generatedFields.pUnkOuter->AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return generatedFields.pUnkOuter->Release();
    }

    /// <summary>
    /// These are the native-callable entry points. Each receives the interface pointer as pThis and
    /// forwards to the instance method with the same name.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CWICMetadataReaderInfoCcw* pThis, Guid* riid, void** ppvObject)
    {
        return pThis->QueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CWICMetadataReaderInfoCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CWICMetadataReaderInfoCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetComponentType(CWICMetadataReaderInfoCcw* pThis, WICComponentType* pType)
    {
        return pThis->GetComponentType(pType);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetCLSID(CWICMetadataReaderInfoCcw* pThis, Guid* pclsid)
    {
        return pThis->GetCLSID(pclsid);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetSigningStatus(CWICMetadataReaderInfoCcw* pThis, uint* pStatus)
    {
        return pThis->GetSigningStatus(pStatus);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetAuthor(CWICMetadataReaderInfoCcw* pThis, uint cchAuthor, char* wzAuthor, uint* pcchActual)
    {
        return pThis->GetAuthor(cchAuthor, wzAuthor, pcchActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetVendorGUID(CWICMetadataReaderInfoCcw* pThis, Guid* pguidVendor)
    {
        return pThis->GetVendorGUID(pguidVendor);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetVersion(CWICMetadataReaderInfoCcw* pThis, uint cchVersion, char* wzVersion, uint* pcchActual)
    {
        return pThis->GetVersion(cchVersion, wzVersion, pcchActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetSpecVersion(CWICMetadataReaderInfoCcw* pThis, uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual)
    {
        return pThis->GetSpecVersion(cchSpecVersion, wzSpecVersion, pcchActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetFriendlyName(CWICMetadataReaderInfoCcw* pThis, uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual)
    {
        return pThis->GetFriendlyName(cchFriendlyName, wzFriendlyName, pcchActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetMetadataFormat(CWICMetadataReaderInfoCcw* pThis, Guid* pguidMetadataFormat)
    {
        return pThis->GetMetadataFormat(pguidMetadataFormat);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetContainerFormats(CWICMetadataReaderInfoCcw* pThis, uint cContainerFormats, Guid* pguidContainerFormats, uint* pcchActual)
    {
        return pThis->GetContainerFormats(cContainerFormats, pguidContainerFormats, pcchActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetDeviceManufacturer(CWICMetadataReaderInfoCcw* pThis, uint cchDeviceManufacturer, char* wzDeviceManufacturer, uint* pcchActual)
    {
        return pThis->GetDeviceManufacturer(cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetDeviceModels(CWICMetadataReaderInfoCcw* pThis, uint cchDeviceModels, char* wzDeviceModels, uint* pcchActual)
    {
        return pThis->GetDeviceModels(cchDeviceModels, wzDeviceModels, pcchActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int DoesRequireFullStream(CWICMetadataReaderInfoCcw* pThis, BOOL* pfRequiresFullStream)
    {
        return pThis->DoesRequireFullStream(pfRequiresFullStream);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int DoesSupportPadding(CWICMetadataReaderInfoCcw* pThis, BOOL* pfSupportsPadding)
    {
        return pThis->DoesSupportPadding(pfSupportsPadding);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int DoesRequireFixedSize(CWICMetadataReaderInfoCcw* pThis, BOOL* pfFixedSize)
    {
        return pThis->DoesRequireFixedSize(pfFixedSize);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetPatterns(CWICMetadataReaderInfoCcw* pThis, Guid* guidContainerFormat, uint cbSize, WICMetadataPattern* pPattern, uint* pcCount, uint* pcbActual)
    {
        return pThis->GetPatterns(guidContainerFormat, cbSize, pPattern, pcCount, pcbActual);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int MatchesPattern(CWICMetadataReaderInfoCcw* pThis, Guid* guidContainerFormat, IStream* pIStream, BOOL* pfMatches)
    {
        return pThis->MatchesPattern(guidContainerFormat, pIStream, pfMatches);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateInstance(CWICMetadataReaderInfoCcw* pThis, IWICMetadataReader** ppIReader)
    {
        return pThis->CreateInstance(ppIReader);
    }

    /// <summary>
    /// Returns the new count after the atomic increment.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Because Interlocked.Decrement is atomic, only one caller observes zero, so FinalRelease
        // runs once per lifetime that started at zero. The count is held in a local so the return
        // value does not read the struct after it has been freed.
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    /// <summary>
    /// The internal thunks receive a pointer to the vtblInternalIUnknown field rather than the
    /// struct start, so they adjust it before calling the instance methods.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CWICMetadataReaderInfoCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CWICMetadataReaderInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CWICMetadataReaderInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
}
