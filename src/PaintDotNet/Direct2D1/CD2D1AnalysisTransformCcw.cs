/*
 * Exposes a managed IAnalysisTransform to native code as an ID2D1AnalysisTransform COM object. A
 * module initializer registers a factory for the interface's IID. Initialize then fills in the
 * shared vtable pointers and the outer IUnknown, and rents a pooled GC handle to the managed
 * object. Native calls arrive at static entry points that take a pointer to the struct and forward
 * to instance methods. The public IUnknown methods delegate to the outer object, while the
 * internal IUnknown keeps the reference count, and when that count drops to zero, FinalRelease
 * tears down the managed side and frees the struct's memory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1AnalysisTransform, IAnalysisTransform>]
internal unsafe partial struct CD2D1AnalysisTransformCcw
    : ID2D1AnalysisTransform.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IAnalysisTransform>,
      IComGetObject<IAnalysisTransform>
{
    #region ID2D1AnalysisTransform

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT ProcessAnalysisResults(byte* analysisData, uint analysisDataCount)
    {
        // Any exception is recorded in ExceptionTunnel and returned as its HResult, because a
        // managed exception must not escape an UnmanagedCallersOnly entry point into native code.
        try
        {
            // The raw pointer and count are wrapped as an ExtentPtr over analysisDataCount bytes
            // before reaching the managed transform.
            GetObject().ProcessAnalysisResults(ExtentPtr.Create(analysisData, (nint)analysisDataCount));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Runs when the module loads, so the factory for this interface is registered before any code
    /// in the module uses it.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CD2D1AnalysisTransformCcw, IAnalysisTransform>(
            TerraFX.Interop.Windows.Windows.__uuidof<ID2D1AnalysisTransform>(),
            default);
    }

    /// <summary>
    /// vtbl comes first because native callers pass a pointer to it as the object pointer.
    /// vtblInternalIUnknown gives the internal IUnknown its own interface pointer at a known
    /// offset.
    /// </summary>
    private struct GeneratedFields
    {
        public ID2D1AnalysisTransform.Vtbl<CD2D1AnalysisTransformCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1AnalysisTransformCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public GCHandleT<IAnalysisTransform> objectHandle;
        public bool disposeObject;
        public int refCount;
    }
    private GeneratedFields generatedFields;

    /// <summary>
    /// Shared by every wrapper and built once when the type is initialized; each instance only
    /// points at them.
    /// </summary>
    private static readonly ID2D1AnalysisTransform.Vtbl<CD2D1AnalysisTransformCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1AnalysisTransformCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Byte distance from the start of the struct to vtblInternalIUnknown, computed once and used
    /// to map internal IUnknown pointers back to the struct.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// pThis points at the struct because the vtbl pointer sits at its start, so it is dereferenced
    /// and the call is forwarded to the instance method of the same name.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int QueryInterface(CD2D1AnalysisTransformCcw* pThis, Guid* arg1, void** arg2)
        => (*pThis).QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint AddRef(CD2D1AnalysisTransformCcw* pThis)
        => (*pThis).AddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint Release(CD2D1AnalysisTransformCcw* pThis)
        => (*pThis).Release();

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1AnalysisTransformCcw>();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int ProcessAnalysisResults(CD2D1AnalysisTransformCcw* pThis, byte* arg1, uint arg2)
        => (*pThis).ProcessAnalysisResults(arg1, arg2);

    public unsafe HRESULT Initialize(
        IUnknown* pUnkOuter,
        IAnalysisTransform @object,
        bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // When not aggregated, the wrapper's internal IUnknown stands in as the outer one, so the
        // forwarding in QueryInterface, AddRef and Release always has a target.
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        // If renting the handle fails, the error is tunneled and returned as an HRESULT instead of
        // being thrown to the native caller.
        try
        {
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return HRESULT.S_OK;
    }

    /// <summary>
    /// Order matters. The managed object must still be reachable for OnReleaseFinish and Dispose,
    /// the GC handle is returned only once GetObject is no longer needed, and the struct's memory
    /// is freed last because this lives in it. A failure at any step ends the process through
    /// FailFastException, since the count has already reached zero.
    /// </summary>
    private unsafe void FinalRelease()
    {
        try
        {
            OnReleaseFinish();
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        // Only objects handed over with disposeObject set are disposed; otherwise the managed
        // object is left to its other owners.
        if (this.generatedFields.disposeObject)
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

        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle);
        this.generatedFields.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    /// <summary>
    /// The pointer stays valid because the struct is reached through native pointers at a fixed
    /// address.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CD2D1AnalysisTransformCcw* GetThis()
    {
        return (CD2D1AnalysisTransformCcw*)Unsafe.AsPointer(ref this);
    }
    #endregion

    #region INativeObject

    /// <summary>
    /// Reads the rented handle's target, so it must not be called once FinalRelease has returned
    /// the handle to the pool.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnalysisTransform GetObject() => this.generatedFields.objectHandle.Target;

    #endregion

    #region IUnknown

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
        => this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint AddRef() => this.generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint Release() => this.generatedFields.pUnkOuter->Release();

    /// <summary>
    /// The increment is atomic, so references can be added from several threads; the new count is
    /// returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => unchecked((uint)Interlocked.Increment(ref this.generatedFields.refCount));

    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        // A default instance on the stack is enough to measure the field offset. With the vtbl
        // pointer first, the offset equals the pointer size, 8 bytes in a 64-bit process.
        CD2D1AnalysisTransformCcw dummy = default;
        return (nint)(&dummy.generatedFields.vtblInternalIUnknown) - (nint)(&dummy);
    }

    /// <summary>
    /// The pointer received here points at vtblInternalIUnknown, not at the struct, so it is
    /// adjusted back before the instance method runs.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int InternalQueryInterface(
        CD2D1AnalysisTransformCcw* pInternalIUnknownThis,
        Guid* riid,
        void** ppvObject)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalAddRef(CD2D1AnalysisTransformCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalRelease(CD2D1AnalysisTransformCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CD2D1AnalysisTransformCcw* GetThisFromInternalIUnknownThis(
        CD2D1AnalysisTransformCcw* pInternalIUnknownThis)
    {
        // Subtracts the field offset. For example, a pointer at 0x1008 with an offset of 8 maps
        // back to the struct at 0x1000.
        return (CD2D1AnalysisTransformCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the decrement that lands exactly on zero triggers teardown, and because it is
        // atomic, only one thread can see that value.
        int newRefCount = Interlocked.Decrement(ref this.generatedFields.refCount);
        if (newRefCount == 0) FinalRelease();
        return unchecked((uint)newRefCount);
    }
    #endregion
}
