/*
 * Exposes a managed IBitmapLock to native code as an IWICBitmapLock, answering each WIC getter
 * from the wrapped object. The managed object is held through a pooled normal GC handle that
 * Initialize rents and FinalRelease returns. Each instance carries two vtables: the public
 * IWICBitmapLock one, whose IUnknown methods delegate to pUnkOuter, and an internal IUnknown one
 * that owns the real reference count. When no outer object is given, pUnkOuter points at the
 * internal IUnknown, so public AddRef and Release end up counting on this instance. Managed
 * exceptions are caught, recorded with ExceptionTunnel and returned as their HResult.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;

namespace PaintDotNet.Imaging;


[ComCallableWrapperImpl<IWICBitmapLock, IBitmapLock>]
internal unsafe partial struct CWICBitmapLockCcw
    : IWICBitmapLock.Interface,
      INativeGuid,
      IComCallableWrapper<IBitmapLock>,
      IComGetObject<IBitmapLock>
{
    /// <summary>
    /// Must stay the first field so the public vtable pointer sits at the instance address that
    /// native callers hold.
    /// </summary>
    private GeneratedFields generatedFields;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSize(
        uint* puiWidth,
        uint* puiHeight)
    {
        try
        {
            // Both output pointers go through validation before either is written, so no partial
            // result reaches the caller.
            Validate
                .Begin()
                .IsNotNull(puiWidth)
                .IsNotNull(puiHeight)
                .Check();

            // The checked casts make a negative dimension throw OverflowException, whose HResult
            // is returned instead of a huge unsigned value: a Width of -1 would otherwise read as
            // 4,294,967,295.
            SizeInt32 size = GetObject().Size;

            *puiWidth = checked((uint)size.Width);
            *puiHeight = checked((uint)size.Height);

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            // Recording the exception keeps its details alongside the bare HResult that native
            // code receives.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetStride(
        uint* pcbStride)
    {
        try
        {
            Validate.IsNotNull(pcbStride);

            *pcbStride = checked((uint)GetObject().BufferStride);

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDataPointer(
        uint* pcbBufferSize,
        byte** ppbData)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(pcbBufferSize)
                .IsNotNull(ppbData)
                .Check();

            var bitmapLock = GetObject();

            *pcbBufferSize = checked((uint)bitmapLock.BufferSize);
            *ppbData = (byte*)bitmapLock.Buffer;

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetPixelFormat(
        Guid* pPixelFormat)
    {
        try
        {
            Validate.IsNotNull(pPixelFormat);
            *pPixelFormat = GetObject().PixelFormat;

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // Runs as a module initializer, registering this wrapper as the factory for IBitmapLock
        // under the IWICBitmapLock IID.
        ComObject.RegisterCcwFactory<CWICBitmapLockCcw, IBitmapLock>(
            TerraFX.Interop.Windows.Windows.__uuidof<IWICBitmapLock>(),
            default);
    }

    static Guid* INativeGuid.NativeGuid
    {
        get => NativeGuidHelper.GetIIDPointer<CWICBitmapLockCcw>();
    }

    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        // Only field addresses are taken, never values, so the sample needs no initialization; the
        // difference is the byte offset of vtblInternalIUnknown, for example 8 in a 64-bit process
        // where the vtbl pointer before it takes 8 bytes.
        CWICBitmapLockCcw sample;
        Unsafe.SkipInit(out sample);
        return (nint)(&sample.generatedFields.vtblInternalIUnknown) - (nint)(&sample);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICBitmapLockCcw* GetThisFromInternalIUnknownThis(CWICBitmapLockCcw* pInternalIUnknownThis)
    {
        // The internal IUnknown entry points receive a pointer to vtblInternalIUnknown, not to the
        // instance; subtracting the stored offset recovers the instance, so with offset 8 a
        // pointer p maps back to p - 8.
        return (CWICBitmapLockCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    public HRESULT Initialize(IUnknown* pUnkOuter, IBitmapLock @object, bool disposeObject)
    {
        // Both vtable pointers are set before anything can fail, and refCount starts at zero so
        // the first InternalAddRef makes it 1.
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        // Without an outer object, pUnkOuter is pointed at this instance's internal IUnknown, so
        // public QueryInterface, AddRef and Release reach the internal methods on this same
        // instance.
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A Normal handle keeps the managed object alive for as long as this wrapper exists;
            // if renting fails, the exception's HResult is returned.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }

        return HRESULT.S_OK;
    }

    private void FinalRelease()
    {
        // The wrapped object is disposed only when Initialize was told to; an exception from its
        // Dispose becomes a FailFastException rather than escaping into native code.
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

        // The handle goes back to the pool and pUnkOuter is cleared before FreeComObject, the last
        // step on this instance.
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        this.FreeComObject();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICBitmapLockCcw* GetThis()
    {
        return (CWICBitmapLockCcw*)Unsafe.AsPointer(in this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapLock GetObject()
    {
        return generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // All three public IUnknown methods forward to pUnkOuter, so reference counting and
        // interface lookup follow the outer object when aggregated.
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

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CWICBitmapLockCcw* pThis, Guid* arg1, void** arg2) =>
        pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CWICBitmapLockCcw* pThis) =>
        pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CWICBitmapLockCcw* pThis) =>
        pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetSize(CWICBitmapLockCcw* pThis, uint* arg1, uint* arg2) =>
        pThis->GetSize(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetStride(CWICBitmapLockCcw* pThis, uint* arg1) =>
        pThis->GetStride(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetDataPointer(CWICBitmapLockCcw* pThis, uint* arg1, byte** arg2) =>
        pThis->GetDataPointer(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetPixelFormat(CWICBitmapLockCcw* pThis, Guid* arg1) =>
        pThis->GetPixelFormat(arg1);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return unchecked((uint)Interlocked.Increment(ref generatedFields.refCount));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        var refCount = Interlocked.Decrement(ref generatedFields.refCount);

        // Interlocked.Decrement returns the new count, so exactly one caller sees zero and runs
        // FinalRelease.
        if (refCount == 0)
        {
            FinalRelease();
        }

        return unchecked((uint)refCount);
    }

    /// <summary>
    /// Entry points of the internal IUnknown vtable; each first converts its this pointer back to
    /// the instance before dispatching.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CWICBitmapLockCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) =>
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CWICBitmapLockCcw* pInternalIUnknownThis) =>
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CWICBitmapLockCcw* pInternalIUnknownThis) =>
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

    private static readonly IWICBitmapLock.Vtbl<CWICBitmapLockCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CWICBitmapLockCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once at type initialization and used by GetThisFromInternalIUnknownThis on every
    /// internal call.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    private struct GeneratedFields
    {
        public IWICBitmapLock.Vtbl<CWICBitmapLockCcw>* vtbl;
        /// <summary>
        /// Second field; its address, not the instance address, is the internal IUnknown pointer,
        /// which is why the offset is needed.
        /// </summary>
        public IUnknown.Vtbl<CWICBitmapLockCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public GCHandleT<IBitmapLock> objectHandle;
        public bool disposeObject;
        public int refCount;
    }
}
