/*
 * Sets up and tears down the wrapper and routes native COM calls into it. Initialize fills the
 * fields and makes the internal IUnknown the controlling object when no outer one is given. It
 * also holds the managed object through a pooled GC handle. Public IUnknown calls go to that
 * controlling object, while the internal methods keep this struct's own count. When the count
 * reaches zero, FinalRelease runs user cleanup, may dispose the object, returns the handle and
 * frees the struct. Static UnmanagedCallersOnly thunks serve as vtable entries and turn a native
 * this pointer into calls on the instance methods.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

unsafe partial struct CD2D1SvgGlyphStyleCcw
{
    /// <summary>
    /// Only addresses of the uninitialized local are taken and no field is ever read, so SkipInit
    /// avoids zeroing a value that is never used.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1SvgGlyphStyleCcw zero;
        Unsafe.SkipInit(out zero);
        return ((nint)(&zero.generatedFields.vtblInternalIUnknown) - (nint)(&zero)) / 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1SvgGlyphStyleCcw* GetThisFromInternalIUnknownThis(CD2D1SvgGlyphStyleCcw* pInternalIUnknownThis)
    {
        // Reverses the field offset. For example, if vtblInternalIUnknown sits 8 bytes into the
        // struct, a this pointer of 0x1008 maps back to the struct at 0x1000.
        return (CD2D1SvgGlyphStyleCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Must run before the wrapper is used. refCount starts at 0, so the first internal AddRef
    /// brings it to 1.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, ISvgGlyphStyle @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // Without an aggregating outer object, the wrapper's own internal IUnknown becomes the
        // controlling one that the public IUnknown methods forward to.
        if (pUnkOuter is null)
        {
            this.generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        // Assign all fields
        try
        {
            // On failure the exception goes to ExceptionTunnel and its HResult is returned, so no
            // managed exception crosses to the native caller.
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }

        return HRESULT.S_OK;
    }

    /// <summary>
    /// Runs once, when the internal count reaches zero. Order matters: user cleanup and disposal
    /// still call GetObject, so the GC handle is returned only after them, and the struct memory is
    /// freed last. Exceptions become FailFastException because Release has no way to report an
    /// error.
    /// </summary>
    private void FinalRelease()
    {
        // RUN USER LOGIC: FinalRelease()

        try
        {
            this.FinalReleaseUser();
        }
        catch (Exception e)
        {
            throw new FailFastException(e);
        }

        // Handle field-level destructors (disposeObject=True, recursive=False)

        if (this.generatedFields.disposeObject)
        {
            // Disposes only when Initialize was told the wrapper owns the object, and only if the
            // object implements IDisposable.
            try
            {
                (GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                throw new FailFastException(e);
            }
        }

        // Free all fields
        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        this.generatedFields.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1SvgGlyphStyleCcw* GetThis()
        => (CD2D1SvgGlyphStyleCcw*)Unsafe.AsPointer(ref this);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgGlyphStyle GetObject()
        => this.generatedFields.objectHandle.Target;

    /// <summary>
    /// Public IUnknown methods delegate to the controlling outer object, so interface lookup and
    /// lifetime follow the aggregate rather than this struct alone.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
        => this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
        => this.generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
        => this.generatedFields.pUnkOuter->Release();

    /// <summary>
    /// These thunks use the native this pointer directly as the struct, unlike the internal
    /// IUnknown thunks below, which must first subtract an offset.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CD2D1SvgGlyphStyleCcw* pThis, Guid* arg1, void** arg2) { return (int)pThis->QueryInterface(arg1, arg2); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CD2D1SvgGlyphStyleCcw* pThis) { return pThis->AddRef(); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CD2D1SvgGlyphStyleCcw* pThis) { return pThis->Release(); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetFactory(CD2D1SvgGlyphStyleCcw* pThis, ID2D1Factory** arg1) { pThis->GetFactory(arg1); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int SetFill(CD2D1SvgGlyphStyleCcw* pThis, ID2D1Brush* arg1) { return (int)pThis->SetFill(arg1); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetFill(CD2D1SvgGlyphStyleCcw* pThis, ID2D1Brush** arg1) { pThis->GetFill(arg1); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int SetStroke(CD2D1SvgGlyphStyleCcw* pThis, ID2D1Brush* arg1, float arg2, float* arg3, uint arg4, float arg5) { return (int)pThis->SetStroke(arg1, arg2, arg3, arg4, arg5); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint GetStrokeDashesCount(CD2D1SvgGlyphStyleCcw* pThis) { return pThis->GetStrokeDashesCount(); }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetStroke(CD2D1SvgGlyphStyleCcw* pThis, ID2D1Brush** arg1, float* arg2, float* arg3, uint arg4, float* arg5) { pThis->GetStroke(arg1, arg2, arg3, arg4, arg5); }

    /// <summary>
    /// Interlocked keeps the count exact when clients AddRef and Release from several threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
        => (uint)Interlocked.Increment(ref this.generatedFields.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        int newRefCount = Interlocked.Decrement(ref this.generatedFields.refCount);
        // Only the call that takes the count from 1 to 0 runs FinalRelease. After that the struct
        // is freed, so only the local value is returned.
        if (newRefCount == 0)
        {
            FinalRelease();
        }

        return (uint)newRefCount;
    }

    /// <summary>
    /// The internal IUnknown thunks receive the address of vtblInternalIUnknown and shift back to
    /// the struct before calling the instance methods.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CD2D1SvgGlyphStyleCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        => (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CD2D1SvgGlyphStyleCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CD2D1SvgGlyphStyleCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
}
