using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICBitmapFrameEncode, IBitmapFrameEncode>]
internal unsafe partial struct CWICBitmapFrameEncodeCcw
    : IWICBitmapFrameEncode.Interface,
    IUnknown.Interface,
    INativeGuid,
    IComCallableWrapper<IBitmapFrameEncode>,
    IComGetObject<IBitmapFrameEncode>
{
    /// <summary>
    /// Holds the two vtable pointers, the outer IUnknown, the GC handle to the managed encoder and
    /// the reference count. The vtable pointer must stay first so that a pointer to this struct is
    /// usable as an IWICBitmapFrameEncode pointer.
    /// </summary>
    private GeneratedFields generatedFields;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT QueryInterface(CWICBitmapFrameEncodeCcw* pThis, Guid* arg1, void** arg2)
    {
        // These static thunks are the vtable entries native callers invoke. Each receives the
        // struct pointer as its first argument and forwards to the instance method of the same
        // name.
        return (*pThis).QueryInterface(arg1, arg2); // IComCallableWrapper.QueryInterface defaults to the "outer" QueryInterface
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CWICBitmapFrameEncodeCcw* pThis)
    {
        return (*pThis).AddRef(); // IComCallableWrapper.AddRef defaults to the "outer" AddRef
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CWICBitmapFrameEncodeCcw* pThis)
    {
        return (*pThis).Release(); // IComCallableWrapper.Release defaults to the "outer" Release
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT Initialize(CWICBitmapFrameEncodeCcw* pThis, TerraFX.Interop.Windows.IPropertyBag2* arg1)
    {
        return (*pThis).Initialize(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT SetSize(CWICBitmapFrameEncodeCcw* pThis, uint arg1, uint arg2)
    {
        return (*pThis).SetSize(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT SetResolution(CWICBitmapFrameEncodeCcw* pThis, double arg1, double arg2)
    {
        return (*pThis).SetResolution(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT SetPixelFormat(CWICBitmapFrameEncodeCcw* pThis, Guid* arg1)
    {
        return (*pThis).SetPixelFormat(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT SetColorContexts(CWICBitmapFrameEncodeCcw* pThis, uint arg1, @IWICColorContext** arg2)
    {
        return (*pThis).SetColorContexts(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT SetPalette(CWICBitmapFrameEncodeCcw* pThis, @IWICPalette* arg1)
    {
        return (*pThis).SetPalette(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT SetThumbnail(CWICBitmapFrameEncodeCcw* pThis, @IWICBitmapSource* arg1)
    {
        return (*pThis).SetThumbnail(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT WritePixels(CWICBitmapFrameEncodeCcw* pThis, uint arg1, uint arg2, uint arg3, byte* arg4)
    {
        return (*pThis).WritePixels(arg1, arg2, arg3, arg4);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT WriteSource(CWICBitmapFrameEncodeCcw* pThis, @IWICBitmapSource* arg1, WICRect* arg2)
    {
        return (*pThis).WriteSource(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT Commit(CWICBitmapFrameEncodeCcw* pThis)
    {
        return (*pThis).Commit();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT GetMetadataQueryWriter(CWICBitmapFrameEncodeCcw* pThis, @IWICMetadataQueryWriter** arg1)
    {
        return (*pThis).GetMetadataQueryWriter(arg1);
    }

    /// <summary>
    /// Increments the reference count for an interface on an object. This method should be called for every new copy of a pointer to an interface on an object.
    /// </summary>
    /// <remarks>
    /// Calling this method for the inner IUnknown should increment the refCount by one.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Interlocked keeps the count correct when native code adds and releases references from
        // several threads at once.
        uint refCount = (uint)Interlocked.Increment(ref generatedFields.refCount);
        return refCount;
    }

    /// <summary>
    /// Decrements the reference count for an interface on an object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Calling this method for the inner IUnknown should decrement the refCount by one.
    /// </para>
    /// <para>
    /// When the refCount reaches 0, this method should invoke <see cref="FinalRelease"/>.
    /// </para>
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the caller whose decrement lands exactly on zero runs FinalRelease, so teardown
        // happens once even under concurrent releases.
        int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);

        if (newRefCount == 0)
        {
            FinalRelease();
        }

        // The cast is only meaningful while the count never goes negative. A release with no
        // matching add-ref would wrap to a large unsigned value.
        return (uint)newRefCount;
    }

    /// <summary>
    /// Retrieves pointers to the supported interfaces on an object.
    /// </summary>
    /// <param name="pInternalIUnknownThis">A pointer to the <see langword="this"/> pointer of the inner IUnknown.</param>
    /// <param name="riid">
    /// <para>
    /// The identifier of the interface being requested.
    /// </para>
    /// <para>
    /// A reference to an identifier of the interface that is being requested. If this interface is not supported,
    /// an error code is returned.
    /// </para>
    /// </param>
    /// <param name="ppvObject">
    /// <para>
    /// The address of a pointer to an interface with the identifier passed in the <paramref name="riid"/>
    /// parameter.
    /// </para>
    /// <para>
    /// The address of a void pointer that is filled in with the requested pointer to the interface. If the
    /// interface is exposed on a secondary vtable, this pointer will not be equal to the value of pUnkOuter
    /// provided by the caller. This parameter will be <see langword="null"/> when an error is returned or if the
    /// requested interface is not supported.
    /// </para>
    /// </param>
    /// <returns>
    /// An <c>HRESULT</c> representing success (<see cref="HRESULT.S_OK"/>) or an error (any other value).
    /// </returns>
    /// <remarks>
    /// <para>
    /// When an error value is returned, the caller should set the address pointed to by ppvObject to
    /// <see langword="null"/>.
    /// </para>
    /// </remarks>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static HRESULT InternalQueryInterface(CWICBitmapFrameEncodeCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        // The inner IUnknown vtable sits partway into the struct, so the pointer native code
        // passes here has to be shifted back to the struct start before fields can be read.
        CWICBitmapFrameEncodeCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CWICBitmapFrameEncodeCcw* pInternalIUnknownThis)
    {
        CWICBitmapFrameEncodeCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CWICBitmapFrameEncodeCcw* pInternalIUnknownThis)
    {
        CWICBitmapFrameEncodeCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalRelease();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICBitmapFrameEncodeCcw* GetThis()
    {
        // This is only sound because instances live in unmanaged memory and never move. A stack
        // copy or boxed copy would give a pointer that goes stale.
        CWICBitmapFrameEncodeCcw* pThis =
            (CWICBitmapFrameEncodeCcw*)Unsafe.AsPointer(in this);
        return pThis;
    }

    private struct GeneratedFields
    {
        public IWICBitmapFrameEncode.Vtbl<CWICBitmapFrameEncodeCcw>* vtbl;
        public IUnknown.Vtbl<CWICBitmapFrameEncodeCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public GCHandleT<IBitmapFrameEncode> objectHandle;
        public bool disposeObject;
        public int refCount;
    }

    /// <summary>
    /// Every instance shares these vtables, so Initialize only has to store the pointers.
    /// </summary>
    private static readonly IWICBitmapFrameEncode.Vtbl<CWICBitmapFrameEncodeCcw>* vtblStatic = CreateVtbl();

    private static readonly IUnknown.Vtbl<CWICBitmapFrameEncodeCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// The offset of the <see cref="GeneratedFields.vtblInternalIUnknown"/> field from the start of this struct.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CWICBitmapFrameEncodeCcw gen = default;
        // The byte distance is measured on a default instance because the field layout is the same
        // for every instance. The division by one leaves the value unchanged.
        long offsetOfVtblInternalIUnknown = ((nint)(&gen.generatedFields.vtblInternalIUnknown) - (nint)(&gen)) / 1;
        return offsetOfVtblInternalIUnknown;
    }

    /// <remarks>
    /// This method converts a pointer to this object's <see cref="GeneratedFields.vtblInternalIUnknown"/> to a pointer to this
    /// object.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICBitmapFrameEncodeCcw* GetThisFromInternalIUnknownThis(CWICBitmapFrameEncodeCcw* pInternalIUnknownThis)
    {
        // Subtracting the vtblInternalIUnknown offset undoes the address native code holds. For
        // example, if the offset is 8, an inner pointer of 0x1008 maps back to the struct at
        // 0x1000.
        nint offsetOfVtblInternalIUnknown = (nint)offsetof_vtblInternalIUnknown;

        // pThis => external IUnknown
        CWICBitmapFrameEncodeCcw* pThis = (CWICBitmapFrameEncodeCcw*)((nint)pInternalIUnknownThis - offsetOfVtblInternalIUnknown);
        return pThis;
    }

    /// <summary>
    /// This static is cached once, because every inner IUnknown call needs the offset.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// Initialize this COM Callable Wrapper instance with the provided object and metadata.
    /// </summary>
    /// <param name="object">The managed object being exposed to COM.</param>
    /// <param name="disposeObject">
    /// Controls whether the <see cref="IDisposable"/> interface of <paramref name="object"/> should be disposed
    /// during <see cref="FinalRelease"/>.
    /// </param>
    /// <returns>
    /// An <c>HRESULT</c> representing success (<c>S_OK</c>) or an error (any other value).
    /// </returns>
    public HRESULT Initialize(@IUnknown* pUnkOuter, @IBitmapFrameEncode @object, bool disposeObject)
    {
        // Fields are set before the handle is rented, so even if renting fails, the vtables and
        // the outer pointer are already in place.
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero. The first AddRef, presumably done by whoever hands out the
        // pointer, brings it to one.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter is null)
        {
            // With no aggregating outer object, the outer IUnknown is this object's own inner
            // IUnknown. QueryInterface, AddRef and Release then reach the internal implementations
            // through the same forwarding path.
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A normal (strong) handle keeps the managed encoder alive for as long as native code
            // holds references, even when no managed code references it.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            // The exception is stashed so a managed caller further up can rethrow the original,
            // while native code only ever sees the HRESULT.
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return HRESULT.S_OK;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapFrameEncode GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// All IUnknown calls go through the outer object, which is what COM aggregation requires:
    /// identity and lifetime belong to the outer object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => generatedFields.pUnkOuter->Release();

    [ModuleInitializer]
    internal static void Register()
    {
        // This runs automatically when the module loads. It maps the IWICBitmapFrameEncode IID to
        // this wrapper type for IBitmapFrameEncode objects.
        ComObject.RegisterCcwFactory<CWICBitmapFrameEncodeCcw, IBitmapFrameEncode>(__uuidof<IWICBitmapFrameEncode>(), []);
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICBitmapFrameEncodeCcw>();

    private void FinalRelease()
    {
        if (generatedFields.disposeObject)
        {
            // Disposal failures end the process rather than propagating, because this runs inside
            // a native Release call, where an exception cannot be thrown across the boundary.
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
        }

        // The handle must be returned before the struct memory is freed, otherwise the managed
        // encoder would stay rooted with no owner.
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;

        // The struct memory is released last, and nothing may touch this instance after this call.
        ComObject.FreeComObject(ref this);
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.Commit"/>
    public HRESULT Commit()
    {
        try
        {
            // Every method follows this pattern: any managed exception is turned into its HResult,
            // so no exception ever crosses into native code.
            GetObject().Commit();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.GetMetadataQueryWriter(IWICMetadataQueryWriter**)"/>
    public HRESULT GetMetadataQueryWriter(@IWICMetadataQueryWriter** ppIMetadataQueryWriter)
    {
        try
        {
            // A null out-pointer is rejected before any work is done, so the managed encoder is
            // never called with nowhere to put the result.
            if (ppIMetadataQueryWriter is null)
            {
                return HRESULT.E_INVALIDARG;
            }
            else
            {
                *ppIMetadataQueryWriter = null;

                // The out-pointer was cleared just before this, so native callers see null on
                // every failure path that follows.
                var result = GetObject().Metadata;

                if (result is null)
                {
                    // A null Metadata means the managed encoder offers no metadata writer, and
                    // this is reported as an unsupported operation rather than as a success with a
                    // null pointer.
                    return HRESULT.WINCODEC_ERR_UNSUPPORTEDOPERATION;
                }
                else
                {
                    return ComObject.GetIUnknown(result, ppIMetadataQueryWriter);
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.Initialize(IPropertyBag2*)"/>
    public HRESULT Initialize(TerraFX.Interop.Windows.IPropertyBag2* pIEncoderOptions)
    {
        try
        {
            // The wrapper is disposed when the method returns, so the managed encoder must not
            // keep encoderOptions beyond the Initialize call.
            using var encoderOptions_rcw = ComObjectRef.CreateRef<PaintDotNet.ComponentModel.IPropertyBag2>(pIEncoderOptions);
            var encoderOptions = encoderOptions_rcw;

            GetObject().Initialize(encoderOptions);

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.SetColorContexts(uint, IWICColorContext**)"/>
    public HRESULT SetColorContexts(uint cCount, @IWICColorContext** ppIColorContext)
    {
        try
        {
            if (ppIColorContext is null)
            {
                return HRESULT.E_INVALIDARG;
            }
            else
            {
                // CreateChecked throws OverflowException when cCount is above int.MaxValue, and
                // that becomes the returned HRESULT. The array is cleared so unused slots stay
                // null.
                using var arr_cds = new RentedArray<IColorContext>(int.CreateChecked(cCount), zeroFill: true);
                RentedArray<IColorContext> arr = arr_cds;
                int len = 0;

                for (int i = 0; i < arr.Length; ++i)
                {
                    // Null entries are skipped and the remaining ones are packed, so three
                    // pointers with a null in the middle give a span of length 2.
                    if (ppIColorContext[i] is not null)
                    {
                        IColorContext pValue = ComObjectRef.CreateRef<IColorContext>(ppIColorContext[i]).NotNull();
                        arr[len] = pValue;
                        len++;
                    }
                }

                var arr_span = arr.Span.Slice(0, len);

                GetObject().SetColorContexts(arr_span);

                // The wrappers are freed only after SetColorContexts returns, so the encoder must
                // copy what it needs from the contexts. If SetColorContexts throws, this line is
                // skipped.
                DisposableUtil.FreeContents<IColorContext>(arr_span);

                return HRESULT.S_OK;
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.SetPalette(IWICPalette*)"/>
    public HRESULT SetPalette(@IWICPalette* pIPalette)
    {
        try
        {
            if (pIPalette is null)
            {
                return HRESULT.E_INVALIDARG;
            }
            else
            {
                // The wrapper is disposed at method exit, so SetPalette must not hold onto the
                // palette object itself.
                using var pPalette_rcw = ComObjectRef.CreateRef<IPalette>(pIPalette).NotNull();
                var pPalette = pPalette_rcw;

                GetObject().SetPalette(pPalette);

                return HRESULT.S_OK;
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.SetResolution(double, double)"/>
    public HRESULT SetResolution(double dpiX, double dpiY)
    {
        try
        {
            GetObject().SetResolution(dpiX, dpiY);

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.SetSize(uint, uint)"/>
    public HRESULT SetSize(uint uiWidth, uint uiHeight)
    {
        try
        {
            // Each dimension is checked separately, so a width or height above int.MaxValue fails
            // with an overflow HRESULT instead of wrapping to a negative value.
            GetObject().SetSize(int.CreateChecked(uiWidth), int.CreateChecked(uiHeight));

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.SetThumbnail(IWICBitmapSource*)"/>
    public HRESULT SetThumbnail(@IWICBitmapSource* pIThumbnail)
    {
        try
        {
            if (pIThumbnail is null)
            {
                return HRESULT.E_INVALIDARG;
            }
            else
            {
                // The thumbnail wrapper is only valid for the duration of this call.
                using var pThumbnail_rcw = ComObjectRef.CreateRef<IBitmapSource>(pIThumbnail).NotNull();
                var pThumbnail = pThumbnail_rcw;

                GetObject().SetThumbnail(pThumbnail);

                return HRESULT.S_OK;
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.WritePixels(uint, uint, uint, byte*)"/>
    public HRESULT WritePixels(uint lineCount, uint cbStride, uint cbBufferSize, byte* pbPixels)
    {
        try
        {
            if (pbPixels is null)
            {
                return HRESULT.E_INVALIDARG;
            }
            else
            {
                // The line count and stride must fit in an int, while the buffer size is passed as
                // an unsigned value. Checking that stride times line count fits within the buffer
                // is left to the managed encoder.
                GetObject().WritePixels(
                    lineCount: int.CreateChecked(lineCount),
                    pBuffer: pbPixels,
                    bufferStride: int.CreateChecked(cbStride),
                    bufferSize: cbBufferSize);

                return HRESULT.S_OK;
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <inheritdoc cref="IWICBitmapFrameEncode.Interface.WriteSource(IWICBitmapSource*, WICRect*)"/>
    public HRESULT WriteSource(@IWICBitmapSource* pIBitmapSource, WICRect* prc)
    {
        try
        {
            if (pIBitmapSource is null)
            {
                return HRESULT.E_INVALIDARG;
            }
            else
            {
                using var source_rcw = ComObjectRef.CreateRef<IBitmapSource>(pIBitmapSource).NotNull();
                var source = source_rcw;
                // The bit cast relies on WICRect and RectInt32 having the same size and field
                // order of X, Y, Width and Height. A null rectangle becomes a null region, which
                // means the whole source.
                var roi = prc is not null ? Unsafe.BitCast<WICRect, RectInt32>(*prc) : (RectInt32?)null;

                GetObject().WriteSource(source, roi);

                return HRESULT.S_OK;
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
}
