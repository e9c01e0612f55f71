/*
 * Implements a native IWICBitmapLock over a pixel buffer that the caller fully describes, so WIC
 * code can read the size, stride, pixel format and data pointer of memory this type never
 * allocates. CreateInstance packs the eight arguments into the Args tuple, and Initialize(Args)
 * unpacks them in the same order. Initialize validates them first and only then stores them and
 * takes a reference on the optional owner. Native callers reach the instance through static
 * UnmanagedCallersOnly entry points in one vtable shared by every instance. A reference count
 * starting at zero governs lifetime: the Release that returns it to zero drops the owner reference
 * and frees the object.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PointerToolkit;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using Args = (PointerToolkit.Ptr<TerraFX.Interop.Windows.IUnknown>, uint, PointerToolkit.Ptr<byte>, System.Guid, uint, uint, uint, uint);

namespace PaintDotNet.Imaging;

[ComObjectImpl<IWICBitmapLock>]
[ComObjectImplInitializeArgs(
    ArgTypes =
    [
        typeof(Ptr<IUnknown>), typeof(uint), typeof(Ptr<byte>), typeof(Guid), typeof(uint), typeof(uint), typeof(uint), typeof(uint),
    ],
    ArgNullabilities =
    [
        false, false, false, false, false, false, false, false,
    ],
    ArgNames =
    [
        nameof(pOwner), nameof(cbBufferSize), nameof(pbData), nameof(pixelFormat), nameof(uiWidth), nameof(uiHeight), nameof(cbStride), nameof(cbPixel),
    ])]
internal unsafe partial struct CWICBitmapLock
    : IWICBitmapLock.Interface,
      INativeGuid,
      IComObjectImpl<Args>
{
    /// <summary>
    /// Must stay the first field: native code treats the instance address as an interface pointer
    /// whose first word is the vtable pointer inside GeneratedFields.
    /// </summary>
    private GeneratedFields generatedFields;
    private IUnknown* pOwner;
    private Guid pixelFormat;
    private uint cbBufferSize;
    private byte* pbData;
    private uint uiWidth;
    private uint uiHeight;
    private uint cbStride;
    private uint cbPixel;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDataPointer(
        uint* pcbBufferSize,
        byte** ppbData)
    {
        // Both outputs are checked before either is written, so a failing call leaves the caller's
        // memory untouched.
        if (pcbBufferSize == null || ppbData == null)
        {
            return HRESULT.E_POINTER;
        }

        *pcbBufferSize = cbBufferSize;
        *ppbData = pbData;

        return HRESULT.S_OK;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetPixelFormat(
        Guid* pPixelFormat)
    {
        if (pPixelFormat == null)
        {
            return HRESULT.E_POINTER;
        }

        *pPixelFormat = pixelFormat;
        return HRESULT.S_OK;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSize(
        uint* puiWidth,
        uint* puiHeight)
    {
        if (puiWidth == null || puiHeight == null)
        {
            return HRESULT.E_POINTER;
        }

        *puiWidth = uiWidth;
        *puiHeight = uiHeight;

        return HRESULT.S_OK;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetStride(
        uint* pcbStride)
    {
        if (pcbStride == null)
        {
            return HRESULT.E_POINTER;
        }

        *pcbStride = cbStride;

        return HRESULT.S_OK;
    }

    static Guid* INativeGuid.NativeGuid
    {
        get => NativeGuidHelper.GetIIDPointer<CWICBitmapLock>();
    }

    public static HRESULT CreateInstance(
        Ptr<IUnknown> pOwner,
        uint cbBufferSize,
        Ptr<byte> pbData,
        Guid pixelFormat,
        uint uiWidth,
        uint uiHeight,
        uint cbStride,
        uint cbPixel,
        Guid* riid,
        void** ppvObject)
    {
        // The argument order here must match the Args tuple and the Item1..Item8 unpacking in
        // Initialize(Args); swapping two uint positions would still compile yet store width as
        // height or stride as pixel size.
        return ComObject.CreateInstance<CWICBitmapLock, Args>(
            (pOwner, cbBufferSize, pbData, pixelFormat, uiWidth, uiHeight, cbStride, cbPixel),
            riid,
            ppvObject);
    }

    public HRESULT Construct()
    {
        generatedFields.vtbl = vtblStatic;
        // The count starts at zero, so the first AddRef makes it 1 and the matching Release brings
        // it back to 0, which runs FinalRelease.
        generatedFields.refCount = 0;

        return HRESULT.S_OK;
    }

    public HRESULT Initialize(Args args)
    {
        return Initialize(
            args.Item1,
            args.Item2,
            args.Item3,
            args.Item4,
            args.Item5,
            args.Item6,
            args.Item7,
            args.Item8);
    }

    private HRESULT Initialize(
        Ptr<IUnknown> pOwner,
        uint cbBufferSize,
        Ptr<byte> pbData,
        Guid pixelFormat,
        uint uiWidth,
        uint uiHeight,
        uint cbStride,
        uint cbPixel)
    {
        // Parameter validation

        if (pbData.Get() == null)
        {
            // Only the data pointer is rejected when null; a null owner is allowed and simply not
            // referenced.
            return HRESULT.E_POINTER;
        }
        else if (uiWidth < 1 || uiHeight < 1 || cbPixel < 1)
        {
            return HRESULT.E_INVALIDARG;
        }

        // Assert that Stride is ok -- see IWICBitmapLock and related documentation for the Stride property
        ulong strideMin = (ulong)uiWidth * cbPixel;
        // The product is formed in ulong so a wide image cannot wrap: 4,000,000,000 pixels at 4
        // bytes is 16,000,000,000, beyond uint range, and would otherwise compare wrongly. For
        // width 100 at 4 bytes, strideMin is 400, so a stride of 399 is rejected and 400 or more
        // passes.
        if (cbStride < strideMin)
        {
            return HRESULT.E_INVALIDARG;
        }

        // Assert that the BufferSize is ok -- see the IWICBitmapLock.GetDataPointer and IWICBitmap.Lock documentation
        ulong bufferSizeMin;
        var hr = WIC.CalculateBufferSizeMin(uiWidth, uiHeight, cbStride, cbPixel, &bufferSizeMin);
        if (hr.FAILED)
        {
            return hr.Assert();
        }
        else if (cbBufferSize < bufferSizeMin)
        {
            return HRESULT.E_INVALIDARG;
        }

        // No parameter validation necessary for pOwner or pixelFormat

        if (pOwner.Get() != null)
        {
            // Hold a reference to the owning object
            this.pOwner = pOwner.Get();
            // The AddRef comes after all validation, so an early return never leaves a reference
            // that would need undoing; Dispose releases it.
            this.pOwner->AddRef();
        }

        // For correct & clean behavior, don't store any parameter validation
        // failed results -- let Release do normal cleanup behavior.
        this.cbBufferSize = cbBufferSize;
        this.pbData = (byte*)pbData;
        this.pixelFormat = pixelFormat;
        this.uiWidth = uiWidth;
        this.uiHeight = uiHeight;
        this.cbStride = cbStride;
        this.cbPixel = cbPixel;

        return HRESULT.S_OK;
    }

    private void FinalRelease()
    {
        try
        {
            // Dispose reads fields of this instance, so it runs before FreeComObject; an exception
            // escaping it would leave the object half torn down, so it becomes a FailFastException
            // instead.
            Dispose();
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        this.FreeComObject();
    }

    private void Dispose()
    {
        // Swapping null in before calling Release means the owner is released at most once, even
        // if this path is reached again.
        IUnknown* pOwner = InterlockedPtr.Exchange(ref this.pOwner, null);
        if (pOwner != null)
        {
            pOwner->Release();
        }

        // Only the stored pointer is cleared; the buffer itself is not freed here.
        pbData = null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICBitmapLock* GetThis()
    {
        return (CWICBitmapLock*)Unsafe.AsPointer(in this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return unchecked((uint)Interlocked.Increment(ref generatedFields.refCount));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        var refCount = Interlocked.Decrement(ref generatedFields.refCount);

        // Interlocked.Decrement returns the new value, so exactly one caller observes zero and
        // runs FinalRelease.
        if (refCount == 0)
        {
            FinalRelease();
        }

        return unchecked((uint)refCount);
    }

    /// <summary>
    /// These static methods are the vtable entries; with CallConvMemberFunction the native this
    /// pointer arrives as pThis, and each one forwards to the matching instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CWICBitmapLock* pThis, Guid* arg1, void** arg2) =>
        pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CWICBitmapLock* pThis) =>
        pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CWICBitmapLock* pThis) =>
        pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetSize(CWICBitmapLock* pThis, uint* arg1, uint* arg2) =>
        pThis->GetSize(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetStride(CWICBitmapLock* pThis, uint* arg1) =>
        pThis->GetStride(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetDataPointer(CWICBitmapLock* pThis, uint* arg1, byte** arg2) =>
        pThis->GetDataPointer(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetPixelFormat(CWICBitmapLock* pThis, Guid* arg1) =>
        pThis->GetPixelFormat(arg1);

    /// <summary>
    /// Built once when the type is initialized and shared by all instances; Construct stores it in
    /// each new instance.
    /// </summary>
    private static readonly IWICBitmapLock.Vtbl<CWICBitmapLock>* vtblStatic = CreateVtbl();

    private struct GeneratedFields
    {
        public IWICBitmapLock.Vtbl<CWICBitmapLock>* vtbl;
        public int refCount;
    }
}
