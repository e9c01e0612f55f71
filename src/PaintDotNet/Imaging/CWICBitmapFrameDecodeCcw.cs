/*
 * Exposes a managed IBitmapFrameDecode object to native code as a COM IWICBitmapFrameDecode, using
 * a struct whose memory layout starts with a vtable pointer. Native calls enter through static
 * UnmanagedCallersOnly thunks that forward to instance methods. The bitmap-source members delegate
 * to shared CWICBitmapSourceCcw helpers, while the frame-specific members read properties from the
 * wrapped object, which is reached through a pooled GC handle. IUnknown calls go through
 * pUnkOuter, which is either an aggregating outer object or this struct's own internal IUnknown,
 * and the internal reference count decides lifetime. When that count drops to zero, FinalRelease
 * disposes the wrapped object if asked to, returns the handle and frees the struct.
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

[ComCallableWrapperImpl<IWICBitmapFrameDecode, IBitmapFrameDecode>]
internal partial struct CWICBitmapFrameDecodeCcw
    : IWICBitmapFrameDecode.Interface,
    IWICBitmapSource.Interface,
    IUnknown.Interface,
    INativeGuid,
    IComCallableWrapper<IBitmapFrameDecode>,
    IComGetObject<IBitmapFrameDecode>
{
    /// <summary>
    /// This is the struct's only field, and its first member is the public vtable pointer, so a
    /// pointer to the struct can be handed out directly as an IWICBitmapFrameDecode pointer.
    /// </summary>
    private GeneratedFields generatedFields;

    /// <summary>
    /// Thunks in the public vtable receive the struct address as pThis, because the public vtable
    /// pointer sits at offset zero.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int QueryInterface(CWICBitmapFrameDecodeCcw* pThis, Guid* arg1, void** arg2) => (int) pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint AddRef(CWICBitmapFrameDecodeCcw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint Release(CWICBitmapFrameDecodeCcw* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetSize(CWICBitmapFrameDecodeCcw* pThis, UInt32* arg1, UInt32* arg2) => (int) pThis->GetSize(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetPixelFormat(CWICBitmapFrameDecodeCcw* pThis, Guid* arg1) => (int) pThis->GetPixelFormat(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetResolution(CWICBitmapFrameDecodeCcw* pThis, double* arg1, double* arg2) => (int) pThis->GetResolution(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int CopyPalette(CWICBitmapFrameDecodeCcw* pThis, IWICPalette* arg1) => (int) pThis->CopyPalette(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int CopyPixels(CWICBitmapFrameDecodeCcw* pThis, WICRect* arg1, UInt32 arg2, UInt32 arg3, byte* arg4) => (int) pThis->CopyPixels(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetMetadataQueryReader(CWICBitmapFrameDecodeCcw* pThis, IWICMetadataQueryReader** arg1) => (int) pThis->GetMetadataQueryReader(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetColorContexts(CWICBitmapFrameDecodeCcw* pThis, UInt32 arg1, IWICColorContext** arg2, UInt32* arg3) => (int) pThis->GetColorContexts(arg1, arg2, arg3);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetThumbnail(CWICBitmapFrameDecodeCcw* pThis, IWICBitmapSource** arg1) => (int) pThis->GetThumbnail(arg1);

    /// <summary>
    /// The shared helper takes the struct by ref and is generic over its type, so the same source
    /// logic serves this frame wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetSize(UInt32* puiWidth, UInt32* puiHeight) => CWICBitmapSourceCcw.GetSizeImpl<CWICBitmapFrameDecodeCcw>(ref this, puiWidth, puiHeight);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetPixelFormat(Guid* pPixelFormat) => CWICBitmapSourceCcw.GetPixelFormatImpl<CWICBitmapFrameDecodeCcw>(ref this, pPixelFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetResolution(double* pDpiX, double* pDpiY) => CWICBitmapSourceCcw.GetResolutionImpl<CWICBitmapFrameDecodeCcw>(ref this, pDpiX, pDpiY);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT CopyPalette(IWICPalette* pIPalette) => CWICBitmapSourceCcw.CopyPaletteImpl<CWICBitmapFrameDecodeCcw>(ref this, pIPalette);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT CopyPixels(WICRect* prc, UInt32 cbStride, UInt32 cbBufferSize, byte* pbBuffer) => CWICBitmapSourceCcw.CopyPixelsImpl<CWICBitmapFrameDecodeCcw>(ref this, prc, cbStride, cbBufferSize, pbBuffer);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetMetadataQueryReader(IWICMetadataQueryReader** ppIMetadataQueryReader)
    {
        try
        {
            // If the pointer is null, Validate throws and the catch below turns that into an
            // HRESULT. Clearing the slot first means every failure path leaves the caller holding
            // null.
            Validate.IsNotNull(ppIMetadataQueryReader);
            *ppIMetadataQueryReader = null;

            var _object = GetObject();
            var result = _object.Metadata;

            // A frame without metadata returns an error code instead of S_OK with a null reader.
            if (result is null)
            {
                return WINCODEC_ERR_UNSUPPORTEDOPERATION;
            }

            return ComObject.GetIUnknown(result, ppIMetadataQueryReader);
        }
        catch (Exception ex)
        {
            // The exception is handed to ExceptionTunnel and only its HResult goes back, so no
            // managed exception crosses into the native caller.
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetColorContexts(UInt32 cCount, IWICColorContext** ppIColorContexts, UInt32* pcActualCount)
    {
        try
        {
            var _object = GetObject();
            var colorContexts = _object.ColorContexts;
            // Null checks and count/buffer handling for the raw pointers are left to
            // CopyColorContexts, whose HRESULT is passed back unchanged.
            var result = CWICCcwHelpers.CopyColorContexts(colorContexts, cCount, ppIColorContexts, pcActualCount);
            return result;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetThumbnail(IWICBitmapSource** ppIThumbnail)
    {
        try
        {
            Validate.IsNotNull(ppIThumbnail);
            *ppIThumbnail = null;

            var _object = GetObject();
            var result = _object.Thumbnail;

            if (result is null)
            {
                // A missing thumbnail is reported as WINCODEC_ERR_CODECNOTHUMBNAIL, and the output
                // stays null.
                return WINCODEC_ERR_CODECNOTHUMBNAIL;
            }

            return ComObject.GetIUnknown(result, ppIThumbnail);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// As a module initializer, this runs once when the module loads, before this wrapper type is
    /// otherwise used.
    /// </summary>
    [ModuleInitializer]
    internal static unsafe void Register()
    {
        Guid iid = __uuidof<IWICBitmapFrameDecode>();
        Guid iidBitmapSource = __uuidof<IWICBitmapSource>();
        // IWICBitmapSource is registered as an additional interface id next to the frame IID,
        // because this struct also implements the source interface.
        ComObject.RegisterCcwFactory<CWICBitmapFrameDecodeCcw, IBitmapFrameDecode>(iid, new ReadOnlySpan<Guid>(in iidBitmapSource));
    }
}

// the second part - Internal definitions
internal partial struct CWICBitmapFrameDecodeCcw
{
    private struct GeneratedFields
    {
        // IUnknown parts
        public unsafe IWICBitmapFrameDecode.Vtbl<CWICBitmapFrameDecodeCcw>* vtbl;

        // Our internal IUnknown
        public unsafe IUnknown.Vtbl<CWICBitmapFrameDecodeCcw>* vtblInternalIUnknown;

        /// <summary>
        /// This is either the aggregating outer object or this struct's own internal IUnknown, and
        /// it is never null after Initialize.
        /// </summary>
        public unsafe IUnknown* pUnkOuter;
        /// <summary>
        /// A Normal handle keeps the wrapped object alive while native code holds references, even
        /// when no managed reference exists.
        /// </summary>
        public GCHandleT<IBitmapFrameDecode> objectHandle;
        public bool disposeObject;

        // Interlocked reference count for IUnknown operations.
        // Has nothing to do with any reference count methods
        // implemented by the COM object this CCW is wrapping.
        public int refCount;
    }

    /// <summary>
    /// Both vtables are built once and shared by every instance, so each instance stores only
    /// pointers to them.
    /// </summary>
    private static readonly unsafe IWICBitmapFrameDecode.Vtbl<CWICBitmapFrameDecodeCcw>* vtblStatic = CreateVtbl();
    private static readonly unsafe IUnknown.Vtbl<CWICBitmapFrameDecodeCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// Thunks in the internal vtable receive the address of the vtblInternalIUnknown field, not the
    /// struct start, so they adjust back before calling the instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int InternalQueryInterface(CWICBitmapFrameDecodeCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) => (int) GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalAddRef(CWICBitmapFrameDecodeCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalRelease(CWICBitmapFrameDecodeCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICBitmapFrameDecodeCcw>();

    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        CWICBitmapFrameDecodeCcw obj;
        // The local is never read; only the addresses of its fields are used, so zero-initializing
        // it would be wasted work.
        Unsafe.SkipInit(out obj);
        return (byte*) &obj.generatedFields.vtblInternalIUnknown - (byte*) &obj;
    }

    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CWICBitmapFrameDecodeCcw* GetThisFromInternalIUnknownThis(CWICBitmapFrameDecodeCcw* pInternalIUnknownThis)
    {
        // Subtracting the field offset gives back the struct start. For example, with 8-byte
        // pointers and sequential layout the field follows vtbl at offset 8, so a field pointer at
        // 0x1008 maps back to a struct at 0x1000.
        return (CWICBitmapFrameDecodeCcw*) ((byte*) pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    public unsafe HRESULT Initialize(IUnknown* pUnkOuter, IBitmapFrameDecode @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;

        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero, so the first InternalAddRef takes it to 1, and a matching
        // release back to 0 triggers FinalRelease.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        // When the object is not aggregated, the outer pointer is set to the internal IUnknown, so
        // the public QueryInterface, AddRef and Release all land on the internal implementations.
        if (pUnkOuter == (IUnknown*) null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // If renting the handle fails, the vtables and pointers are already set but no handle
            // is stored, and the failure is returned as an HRESULT.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return S.S_OK;
    }

    private unsafe void FinalRelease()
    {
        try
        {
            // NOP
        }
        catch (Exception ex)
        {
            // Failures during teardown are made fatal, because a Release call has no way to report
            // them.
            throw new FailFastException(ex);
        }

        if (generatedFields.disposeObject)
        {
            try
            {
                // The null-conditional call tolerates a handle whose target is null.
                GetObject()?.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
        }

        // The handle is returned only after disposal, because GetObject needs it until then.
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        // Freeing comes last. After this call the struct's memory must not be touched, including
        // by callers further up the stack.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CWICBitmapFrameDecodeCcw* GetThis()
    {
        // This is only valid because native pointers already refer to the struct at a fixed
        // address.
        return (CWICBitmapFrameDecodeCcw*) Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapFrameDecode GetObject() => generatedFields.objectHandle.Target!;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint AddRef() => generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint Release() => generatedFields.pUnkOuter->Release();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Interlocked lets native callers on different threads add references concurrently.
        var refCountNew = Interlocked.Increment(ref generatedFields.refCount);
        return (uint) refCountNew;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        var refCountNew = Interlocked.Decrement(ref generatedFields.refCount);

        // Only the transition to exactly zero frees the struct. The result is taken from a local,
        // so returning it does not read freed memory.
        if (refCountNew == 0)
        {
            this.FinalRelease();
        }

        return (uint) refCountNew;
    }
}
