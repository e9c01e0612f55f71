/*
 * Exposes a managed IBitmapDecoderInfo to native WIC callers as an IWICBitmapDecoderInfo COM
 * object, which also answers as IWICBitmapCodecInfo and IWICComponentInfo. Native calls enter
 * through static vtables whose UnmanagedCallersOnly thunks receive a pointer to this struct and
 * forward to instance methods. Component-level and codec-level queries are handed to shared
 * generic helpers, while pattern listing, stream matching and decoder creation are done here
 * against the wrapped object. That object is pinned in a pooled GCHandle by Initialize, and
 * lifetime follows a separate internal IUnknown whose reference count triggers FinalRelease at
 * zero. The methods implemented here record exceptions with ExceptionTunnel and turn them into
 * HRESULTs.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;


#nullable enable
namespace PaintDotNet.Imaging
{
    [ComCallableWrapperImpl<IWICBitmapDecoderInfo, IBitmapDecoderInfo>]
    internal partial struct CWICBitmapDecoderInfoCcw :
      IWICBitmapDecoderInfo.Interface,
      IWICBitmapCodecInfo.Interface,
      IWICComponentInfo.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IBitmapDecoderInfo>,
      IComGetObject<IBitmapDecoderInfo>
    {
        /// <summary>
        /// This and the following component-info members pass this struct by reference to generic
        /// helpers in CWICComponentInfoCcw, so the value written and the HRESULT returned come
        /// entirely from those helpers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetComponentType(WICComponentType* pType)
        {
            return CWICComponentInfoCcw.GetComponentTypeImpl<CWICBitmapDecoderInfoCcw>(ref this, pType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetCLSID(Guid* pclsid)
        {
            return CWICComponentInfoCcw.GetCLSIDImpl<CWICBitmapDecoderInfoCcw>(ref this, pclsid);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetSigningStatus(uint* pStatus)
        {
            return CWICComponentInfoCcw.GetSigningStatusImpl<CWICBitmapDecoderInfoCcw>(ref this, pStatus);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetAuthor(uint cchAuthor, char* wzAuthor, uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetAuthorImpl<CWICBitmapDecoderInfoCcw>(ref this, cchAuthor, wzAuthor, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetVendorGUID(Guid* pguidVendor)
        {
            return CWICComponentInfoCcw.GetVendorGUIDImpl<CWICBitmapDecoderInfoCcw>(ref this, pguidVendor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetVersion(uint cchVersion, char* wzVersion, uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetVersionImpl<CWICBitmapDecoderInfoCcw>(ref this, cchVersion, wzVersion, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetSpecVersion(
          uint cchSpecVersion,
          char* wzSpecVersion,
          uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetSpecVersionImpl<CWICBitmapDecoderInfoCcw>(ref this, cchSpecVersion, wzSpecVersion, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFriendlyName(
          uint cchFriendlyName,
          char* wzFriendlyName,
          uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetFriendlyNameImpl<CWICBitmapDecoderInfoCcw>(ref this, cchFriendlyName, wzFriendlyName, pcchActual);
        }

        /// <summary>
        /// From here to MatchesMimeType, the codec-level members forward in the same way to generic
        /// helpers in CWICBitmapCodecInfoCcw.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetContainerFormat(Guid* pguidContainerFormat)
        {
            return CWICBitmapCodecInfoCcw.GetContainerFormatImpl<CWICBitmapDecoderInfoCcw>(ref this, pguidContainerFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetPixelFormats(uint cFormats, Guid* pguidPixelFormats, uint* pcActual)
        {
            return CWICBitmapCodecInfoCcw.GetPixelFormatsImpl<CWICBitmapDecoderInfoCcw>(ref this, cFormats, pguidPixelFormats, pcActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetColorManagementVersion(
          uint cchColorManagementVersion,
          char* wzColorManagementVersion,
          uint* pcchActual)
        {
            return CWICBitmapCodecInfoCcw.GetColorManagementVersionImpl<CWICBitmapDecoderInfoCcw>(ref this, cchColorManagementVersion, wzColorManagementVersion, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetDeviceManufacturer(
          uint cchDeviceManufacturer,
          char* wzDeviceManufacturer,
          uint* pcchActual)
        {
            return CWICBitmapCodecInfoCcw.GetDeviceManufacturerImpl<CWICBitmapDecoderInfoCcw>(ref this, cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetDeviceModels(
          uint cchDeviceModels,
          char* wzDeviceModels,
          uint* pcchActual)
        {
            return CWICBitmapCodecInfoCcw.GetDeviceModelsImpl<CWICBitmapDecoderInfoCcw>(ref this, cchDeviceModels, wzDeviceModels, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetMimeTypes(uint cchMimeTypes, char* wzMimeTypes, uint* pcchActual)
        {
            return CWICBitmapCodecInfoCcw.GetMimeTypesImpl<CWICBitmapDecoderInfoCcw>(ref this, cchMimeTypes, wzMimeTypes, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFileExtensions(
          uint cchFileExtensions,
          char* wzFileExtensions,
          uint* pcchActual)
        {
            return CWICBitmapCodecInfoCcw.GetFileExtensionsImpl<CWICBitmapDecoderInfoCcw>(ref this, cchFileExtensions, wzFileExtensions, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportAnimation(BOOL* pfSupportAnimation)
        {
            return CWICBitmapCodecInfoCcw.DoesSupportAnimationImpl<CWICBitmapDecoderInfoCcw>(ref this, pfSupportAnimation);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportChromakey(BOOL* pfSupportChromakey)
        {
            return CWICBitmapCodecInfoCcw.DoesSupportChromakeyImpl<CWICBitmapDecoderInfoCcw>(ref this, pfSupportChromakey);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportLossless(BOOL* pfSupportLossless)
        {
            return CWICBitmapCodecInfoCcw.DoesSupportLosslessImpl<CWICBitmapDecoderInfoCcw>(ref this, pfSupportLossless);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportMultiframe(BOOL* pfSupportMultiframe)
        {
            return CWICBitmapCodecInfoCcw.DoesSupportMultiframeImpl<CWICBitmapDecoderInfoCcw>(ref this, pfSupportMultiframe);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT MatchesMimeType(char* wzMimeType, BOOL* pfMatches)
        {
            return CWICBitmapCodecInfoCcw.MatchesMimeTypeImpl<CWICBitmapDecoderInfoCcw>(ref this, wzMimeType, pfMatches);
        }

        /// <summary>
        /// Fills one caller buffer with an array of WICBitmapPattern headers followed by their
        /// bytes, with each pattern's Pattern bytes and then its Mask bytes. For example, two
        /// patterns of lengths 4 and 3 need 2 * sizeof(WICBitmapPattern) + 8 + 6 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetPatterns(
          uint cbSizePatterns,
          WICBitmapPattern* pPatterns,
          uint* pcPatterns,
          uint* pcbPatternsActual)
        {
            try
            {
                // Both count outputs are required, but pPatterns may be null, which lets a caller
                // ask for the sizes first.
                Validate.Begin().IsNotNull(pcPatterns, nameof(pcPatterns)).IsNotNull(pcbPatternsActual, nameof(pcbPatternsActual)).Check();
                IReadOnlyList<BitmapPattern> patterns = this.GetObject().Patterns;
                // Checked arithmetic makes a size that overflows uint throw OverflowException,
                // which the catch below returns as its HResult. Each pattern adds twice its length
                // because its mask is stored alongside it.
                uint num1 = checked((uint)(patterns.Count * sizeof(WICBitmapPattern)));
                foreach (BitmapPattern bitmapPattern in (IEnumerable<BitmapPattern>)patterns)
                    num1 = checked(num1 + (uint)(bitmapPattern.Pattern.Count * 2));
                *pcPatterns = (uint)patterns.Count;
                *pcbPatternsActual = num1;
                // Null buffer means a size query: the pattern count and byte total have already
                // been written, so the caller can allocate and call again.
                if (pPatterns == null)
                {
                    HRESULT patterns1 = S_OK;
                    return patterns1;
                }
                // The counts are written even on this error, so the caller learns the required
                // size from the failed call.
                if (cbSizePatterns < num1)
                {
                    HRESULT patterns2 = WINCODEC_ERR_INSUFFICIENTBUFFER;
                    return patterns2;
                }
                // The byte area begins immediately after the last header. Each header's Pattern
                // and Mask pointers point into this same caller buffer, so they stay valid only as
                // long as that buffer does.
                byte* numPtr1 = (byte*)(pPatterns + patterns.Count);
                for (int index1 = 0; index1 < patterns.Count; ++index1)
                {
                    // Each BitmapPattern is read by index, so the list must not change between the
                    // sizing pass and this pass. Otherwise the headers and bytes would no longer
                    // fit the total already checked.
                    BitmapPattern pattern = patterns[index1];
                    int count = pattern.Pattern.Count;
                    // Headers are written in list order, so header i describes the i-th pattern
                    // and owns the next 2 * count bytes of the byte area.
                    WICBitmapPattern* pPattern = pPatterns + index1;
                    (*pPattern).Position.QuadPart = (ulong)pattern.Position;
                    (*pPattern).Length = (uint)count;
                    (*pPattern).Pattern = numPtr1;
                    (*pPattern).Mask = numPtr1 + count;
                    (*pPattern).EndOfStream = (BOOL)pattern.EndOfStream;
                    // Mask is read with the same indices as Pattern, so each pattern's mask must
                    // hold at least count bytes.
                    for (int index2 = 0; index2 < count; ++index2)
                    {
                        numPtr1[index2] = pattern.Pattern[index2];
                        numPtr1[count + index2] = pattern.Mask[index2];
                    }
                    // Moves past this pattern's data and mask. For the lengths 4 and 3, the second
                    // pattern's bytes start 8 bytes into the byte area and its mask starts 3 bytes
                    // after that.
                    numPtr1 += count * 2;
                }
                HRESULT patterns3 = S_OK;
                return patterns3;
            }
            catch (Exception ex)
            {
                // The exception is stored for managed code further up the call chain, and its
                // HResult is what the native caller sees.
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Wraps the native stream in a ComStream only for the duration of the managed
        /// MatchesPattern call, then reports the bool result as a BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT MatchesPattern(IStream* pIStream, BOOL* pfMatches)
        {
            try
            {
                // A null stream or null result pointer fails validation, and that exception's
                // HResult is returned.
                Validate.Begin().IsNotNull(pIStream, nameof(pIStream)).IsNotNull(pfMatches, nameof(pfMatches)).Check();
                using (ComStream comStream = new ComStream(pIStream))
                {
                    *pfMatches = (BOOL)this.GetObject().MatchesPattern(comStream);
                    HRESULT hrSuccess = S_OK;
                    return hrSuccess;
                }
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Asks the wrapped object for a new managed decoder and hands the native caller an
        /// IWICBitmapDecoder pointer for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT CreateInstance(IWICBitmapDecoder** ppIBitmapDecoder)
        {
            try
            {
                // The output is cleared before anything that can throw, so every failure path
                // leaves the caller with null.
                Validate.IsNotNull(ppIBitmapDecoder, nameof(ppIBitmapDecoder));
                *ppIBitmapDecoder = null;
                // The managed instance is disposed when the using block ends, after GetIUnknown
                // has written the native pointer and produced the returned HRESULT.
                using (IBitmapDecoder instance = GetObject().CreateInstance())
                    return ComObject.GetIUnknown<IWICBitmapDecoder>(instance, ppIBitmapDecoder);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Runs when the module loads. It registers the wrapper factory under the
        /// IWICBitmapDecoderInfo IID, with the codec-info and component-info IIDs as the two
        /// additional interfaces.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            Guid iid = __uuidof<IWICBitmapDecoderInfo>();
            InlineArray2<Guid> inlineArray = default;
            inlineArray[0] = __uuidof<IWICBitmapCodecInfo>();
            inlineArray[1] = __uuidof<IWICComponentInfo>();
            ComObject.RegisterCcwFactory<CWICBitmapDecoderInfoCcw, IBitmapDecoderInfo>(iid, inlineArray);
        }

        /// <summary>
        /// Supplies this wrapper's IID pointer through NativeGuidHelper, keyed by the struct type.
        /// </summary>
        static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICBitmapDecoderInfoCcw>();

        /// <summary>
        /// Finds the byte offset of vtblInternalIUnknown within the struct. Only addresses of the
        /// uninitialized local are taken, never its contents, so skipping initialization does not
        /// affect the result.
        /// </summary>
        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            Unsafe.SkipInit(out CWICBitmapDecoderInfoCcw obj);
            return ((byte*)&obj.generatedFields.vtblInternalIUnknown - (byte*)&obj) / 1L;
        }

        /// <summary>
        /// Callers of the internal IUnknown hold the address of the vtblInternalIUnknown field, not
        /// of the struct. Subtracting the stored offset recovers the struct: with an offset of 8, a
        /// pointer P + 8 becomes P.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe CWICBitmapDecoderInfoCcw* GetThisFromInternalIUnknownThis(
          CWICBitmapDecoderInfoCcw* pInternalIUnknownThis)
        {
            return (CWICBitmapDecoderInfoCcw*)((nint)(void*)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
        }

        /// <summary>
        /// Prepares a freshly allocated wrapper, and must run before any vtable call. The reference
        /// count starts at zero, so the creator's first AddRef through the internal IUnknown brings
        /// it to one.
        /// </summary>
        public unsafe HRESULT Initialize(IUnknown* pUnkOuter, IBitmapDecoderInfo @object, bool disposeObject)
        {
            this.generatedFields.vtbl = CWICBitmapDecoderInfoCcw.vtblStatic;
            this.generatedFields.vtblInternalIUnknown = CWICBitmapDecoderInfoCcw.vtblStaticInternalIUnknown;
            this.generatedFields.pUnkOuter = pUnkOuter;
            this.generatedFields.refCount = 0;
            this.generatedFields.disposeObject = disposeObject;
            // Without an aggregating outer object, pUnkOuter points at this wrapper's own internal
            // IUnknown. Public QueryInterface, AddRef and Release then reach the Internal methods
            // below.
            if (pUnkOuter == null)
                this.generatedFields.pUnkOuter = this.GetInternalIUnknown();
            try
            {
                // A Normal handle keeps the managed object reachable while only native code refers
                // to it. If renting fails, the HRESULT is returned and objectHandle is left unset.
                this.generatedFields.objectHandle = GCHandlePool.Shared.Rent<IBitmapDecoderInfo>(@object, GCHandleType.Normal);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
            return S_OK;
        }

        /// <summary>
        /// Runs once, when InternalRelease drops the count to zero. It tears down in a fixed order,
        /// and the struct must not be used after the last step.
        /// </summary>
        private unsafe void FinalRelease()
        {
            try
            {
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
            // The object is disposed only when Initialize was told this wrapper owns it. This
            // happens before the handle is returned because GetObject reads through that handle.
            if (this.generatedFields.disposeObject)
            {
                try
                {
                    ((IDisposable)this.GetObject())?.Dispose();
                }
                catch (Exception ex)
                {
                    // An exception here is rethrown wrapped in FailFastException instead of being
                    // converted to an HRESULT, since Release has no error result to carry it.
                    throw new FailFastException(ex);
                }
            }
            // Returns the handle to the shared pool, after which GetObject must not be called on
            // this instance.
            GCHandlePool.Shared.Return<IBitmapDecoderInfo>(ref this.generatedFields.objectHandle, GCHandleType.Normal);
            this.generatedFields.pUnkOuter = null;
            // Frees the wrapper's own memory, so nothing may read or write generatedFields after
            // this call.
            ComObject.FreeComObject<CWICBitmapDecoderInfoCcw>(ref this);
        }

        /// <summary>
        /// Unsafe.AsPointer is meaningful only because instances are reached through stable native
        /// pointers, as the thunks' pThis arguments show.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe CWICBitmapDecoderInfoCcw* GetThis()
        {
            return (CWICBitmapDecoderInfoCcw*)Unsafe.AsPointer<CWICBitmapDecoderInfoCcw>(ref this);
        }

        /// <summary>
        /// Returns the managed object rented in Initialize, and is valid only until FinalRelease
        /// returns the handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapDecoderInfo GetObject() => this.generatedFields.objectHandle.Target;

        /// <summary>
        /// Public IUnknown calls go to pUnkOuter. Under aggregation, identity and counting belong
        /// to the outer object; otherwise they loop back to this wrapper's internal IUnknown.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint AddRef() => this.generatedFields.pUnkOuter->AddRef();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint Release() => this.generatedFields.pUnkOuter->Release();

        /// <summary>
        /// Vtable entry points. The pointer a native caller holds for the primary vtable is used
        /// directly as the struct pointer, unlike the internal IUnknown thunks further down, which
        /// must adjust it first.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int QueryInterface(CWICBitmapDecoderInfoCcw* pThis, Guid* arg1, void** arg2)
        {
            return (int)pThis->QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint AddRef(CWICBitmapDecoderInfoCcw* pThis)
        {
            return pThis->AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint Release(CWICBitmapDecoderInfoCcw* pThis)
        {
            return pThis->Release();
        }

        /// <summary>
        /// Each thunk calls the matching instance method and casts its HRESULT to int for the
        /// native return value.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetComponentType(CWICBitmapDecoderInfoCcw* pThis, WICComponentType* arg1)
        {
            return (int)pThis->GetComponentType(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetCLSID(CWICBitmapDecoderInfoCcw* pThis, Guid* arg1)
        {
            return (int)pThis->GetCLSID(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetSigningStatus(CWICBitmapDecoderInfoCcw* pThis, uint* arg1)
        {
            return (int)pThis->GetSigningStatus(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetAuthor(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetAuthor(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetVendorGUID(CWICBitmapDecoderInfoCcw* pThis, Guid* arg1)
        {
            return (int)pThis->GetVendorGUID(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetVersion(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetVersion(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetSpecVersion(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetSpecVersion(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetFriendlyName(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetFriendlyName(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetContainerFormat(CWICBitmapDecoderInfoCcw* pThis, Guid* arg1)
        {
            return (int)pThis->GetContainerFormat(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetPixelFormats(CWICBitmapDecoderInfoCcw* pThis, uint arg1, Guid* arg2, uint* arg3)
        {
            return (int)pThis->GetPixelFormats(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetColorManagementVersion(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetColorManagementVersion(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetDeviceManufacturer(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetDeviceManufacturer(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetDeviceModels(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetDeviceModels(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetMimeTypes(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetMimeTypes(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetFileExtensions(CWICBitmapDecoderInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetFileExtensions(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int DoesSupportAnimation(CWICBitmapDecoderInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportAnimation(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int DoesSupportChromakey(CWICBitmapDecoderInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportChromakey(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int DoesSupportLossless(CWICBitmapDecoderInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportLossless(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int DoesSupportMultiframe(CWICBitmapDecoderInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportMultiframe(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int MatchesMimeType(CWICBitmapDecoderInfoCcw* pThis, char* arg1, BOOL* arg2)
        {
            return (int)pThis->MatchesMimeType(arg1, arg2);
        }

        /// <summary>
        /// The cbSizePatterns, buffer and two count pointers pass straight through, so the
        /// size-query and insufficient-buffer behaviour of GetPatterns applies to native callers
        /// unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetPatterns(CWICBitmapDecoderInfoCcw* pThis, uint arg1, WICBitmapPattern* arg2, uint* arg3, uint* arg4)
        {
            return (int)pThis->GetPatterns(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int MatchesPattern(CWICBitmapDecoderInfoCcw* pThis, IStream* arg1, BOOL* arg2)
        {
            return (int)pThis->MatchesPattern(arg1, arg2);
        }

        /// <summary>
        /// The native caller receives the decoder pointer that the instance CreateInstance writes,
        /// or null when it fails.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateInstance(CWICBitmapDecoderInfoCcw* pThis, IWICBitmapDecoder** arg1)
        {
            return (int)pThis->CreateInstance(arg1);
        }

        /// <summary>
        /// Interlocked keeps the count correct when native references are added on several threads.
        /// It returns the new count.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef() => (uint)Interlocked.Increment(ref this.generatedFields.refCount);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            // Only the decrement that reaches zero triggers FinalRelease. The return value comes
            // from the local, because the struct's memory is already freed by then.
            int num = Interlocked.Decrement(ref this.generatedFields.refCount);
            if (num == 0)
                this.FinalRelease();
            return (uint)num;
        }

        /// <summary>
        /// The internal IUnknown thunks first convert their pointer back to the struct start before
        /// calling the instance methods.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int InternalQueryInterface(CWICBitmapDecoderInfoCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        {
            return (int)CWICBitmapDecoderInfoCcw.GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalAddRef(CWICBitmapDecoderInfoCcw* pInternalIUnknownThis)
        {
            return CWICBitmapDecoderInfoCcw.GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalRelease(CWICBitmapDecoderInfoCcw* pInternalIUnknownThis)
        {
            return CWICBitmapDecoderInfoCcw.GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        }

        /// <summary>
        /// Created once and shared by every instance; Initialize stores these pointers into each
        /// wrapper.
        /// </summary>
        private static readonly unsafe IWICBitmapDecoderInfo.Vtbl<CWICBitmapDecoderInfoCcw>* vtblStatic = CreateVtbl();
        private static readonly unsafe IUnknown.Vtbl<CWICBitmapDecoderInfoCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        /// <summary>
        /// Computed once at type initialization and used by GetThisFromInternalIUnknownThis on
        /// every internal IUnknown call.
        /// </summary>
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
        /// <summary>
        /// All per-instance state lives in this one field, and FinalRelease frees it together with
        /// the rest of the struct.
        /// </summary>
        private CWICBitmapDecoderInfoCcw.GeneratedFields generatedFields;

        private struct GeneratedFields
        {
            /// <summary>
            /// Public vtable, set to vtblStatic by Initialize.
            /// </summary>
            public unsafe IWICBitmapDecoderInfo.Vtbl<CWICBitmapDecoderInfoCcw>* vtbl;
            /// <summary>
            /// The address of this field is the internal IUnknown pointer that owns the reference
            /// count.
            /// </summary>
            public unsafe IUnknown.Vtbl<CWICBitmapDecoderInfoCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Target of public IUnknown calls: either the aggregating outer object or this
            /// wrapper's own internal IUnknown. FinalRelease clears it.
            /// </summary>
            public unsafe IUnknown* pUnkOuter;
            /// <summary>
            /// Pooled handle that keeps the wrapped object alive until FinalRelease returns it.
            /// </summary>
            public GCHandleT<IBitmapDecoderInfo> objectHandle;
            /// <summary>
            /// When true, FinalRelease disposes the wrapped object before releasing the handle.
            /// </summary>
            public bool disposeObject;
            /// <summary>
            /// Changed only with Interlocked, and only through the internal IUnknown path. Reaching
            /// zero frees the wrapper.
            /// </summary>
            public int refCount;
        }
    }
}
