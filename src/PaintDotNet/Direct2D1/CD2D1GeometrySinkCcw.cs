/*
 * Exposes a managed IGeometrySink to native Direct2D code as an ID2D1GeometrySink COM object, so
 * Direct2D can stream figures, lines and curves into managed code. Lifetime works as in the
 * realization wrapper: a main vtable whose IUnknown methods forward to pUnkOuter, an internal
 * IUnknown table that counts references, and FinalRelease once the count reaches zero. The sink
 * callbacks here return void, so a managed exception cannot be reported by the call that raised
 * it. Instead the first failure is kept in the Exception property and recorded with
 * ExceptionTunnel. Most callbacks forward to shared CD2D1SimplifiedGeometrySinkCcw helpers; the
 * ones written out here skip their work while an exception is held.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
namespace PaintDotNet.Direct2D1;
[global::PaintDotNet.Interop.ComCallableWrapperImplAttribute<global::TerraFX.Interop.DirectX.ID2D1GeometrySink, global::PaintDotNet.Direct2D1.IGeometrySink>]
[StructLayout(LayoutKind.Sequential)]
internal unsafe partial struct CD2D1GeometrySinkCcw : global::TerraFX.Interop.DirectX.ID2D1GeometrySink.Interface, global::TerraFX.Interop.DirectX.ID2D1SimplifiedGeometrySink.Interface, global::TerraFX.Interop.Windows.IUnknown.Interface, global::TerraFX.Interop.INativeGuid, PaintDotNet.Interop.IComCallableWrapperHR<IGeometrySink>, PaintDotNet.Interop.IComCallableWrapper<IGeometrySink>, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Direct2D1.IGeometrySink>, global::PaintDotNet.Interop.IComGetObjectHR<global::PaintDotNet.Direct2D1.IGeometrySink>
{
    /// <summary>
    /// Lifetime fields used by the internal IUnknown and FinalRelease; their sequential layout
    /// places the vtable pointers at fixed offsets from the struct address.
    /// </summary>
    private GeneratedFields generatedFields;
    /// <summary>
    /// Holds the failure from a sink callback; released by Dispose during FinalRelease.
    /// </summary>
    private ExceptionHandle exception;
    /// <summary>
    /// Null until a callback fails. Setting a non-null value also records it with ExceptionTunnel,
    /// as Initialize does for its own failure; setting null only clears the stored value.
    /// </summary>
    public Exception? Exception
    {
        get
        {
            return exception.Value;
        }
        set
        {
            exception.Value = value;
            if (value is not null)
            {
                ExceptionTunnel.SetException(value);
            }
        }
    }
    /// <summary>
    /// Multi-segment callbacks delegate to CD2D1SimplifiedGeometrySinkCcw helpers, which are
    /// generic over the wrapper type and receive this struct by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void AddBeziers(D2D1_BEZIER_SEGMENT* pBeziers, uint beziersCount)
    {
        CD2D1SimplifiedGeometrySinkCcw.AddBeziersImpl<CD2D1GeometrySinkCcw>(ref this, pBeziers, beziersCount);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddLine(D2D_POINT_2F point)
    {
        // Once any callback has failed, later segments are ignored. The stored exception stays the
        // first one, because the setter is reached only while it is still null.
        if (Exception is null)
        {
            try
            {
                // Unsafe.BitCast copies the bits of the native point into Point2Float unchanged;
                // it requires both types to have the same size, and the layouts must agree field
                // for field.
                GetObject().AddLine(Unsafe.BitCast<D2D_POINT_2F, Point2Float>(point));
            }
            catch (Exception exception)
            {
                // Catching here keeps the exception from unwinding out of an UnmanagedCallersOnly
                // entry point, which would end the process.
                Exception = exception;
            }
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void AddLines(D2D_POINT_2F* pPoints, uint pointsCount)
    {
        CD2D1SimplifiedGeometrySinkCcw.AddLinesImpl<CD2D1GeometrySinkCcw>(ref this, pPoints, pointsCount);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void AddQuadraticBezier(D2D1_QUADRATIC_BEZIER_SEGMENT* bezier)
    {
        if (Exception is null)
        {
            try
            {
                // Reads the native segment through a pointer cast, relying on
                // QuadraticBezierSegment having the layout of D2D1_QUADRATIC_BEZIER_SEGMENT; the
                // value is copied before the call, so the managed sink never holds the native
                // pointer.
                GetObject().AddQuadraticBezier(*(QuadraticBezierSegment*)bezier);
            }
            catch (Exception exception)
            {
                Exception = exception;
            }
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void AddQuadraticBeziers(D2D1_QUADRATIC_BEZIER_SEGMENT* beziers, uint beziersCount)
    {
        if (Exception is null)
        {
            try
            {
                // Wraps the caller's array in a span without copying, so the span is valid only
                // during this call. The uint count is cast to int: 0 gives an empty span, while a
                // count above int.MaxValue turns negative and makes the span constructor throw.
                // That exception is caught and stored like any other. Example: 3 segments give a
                // span of length 3 over native memory.
                GetObject().AddQuadraticBeziers(new ReadOnlySpan<QuadraticBezierSegment>(beziers, (int)beziersCount));
            }
            catch (Exception exception)
            {
                Exception = exception;
            }
        }
    }
    /// <summary>
    /// Figure begin and end, fill mode and segment flags are forwarded to the shared helpers with
    /// this struct by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BeginFigure(D2D_POINT_2F startPoint, D2D1_FIGURE_BEGIN figureBegin)
    {
        CD2D1SimplifiedGeometrySinkCcw.BeginFigureImpl<CD2D1GeometrySinkCcw>(ref this, startPoint, figureBegin);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT Close()
    {
        // Close is the only sink callback here that returns an HRESULT; the value from CloseImpl
        // goes back to native code through the Close thunk as a plain int.
        return CD2D1SimplifiedGeometrySinkCcw.CloseImpl<CD2D1GeometrySinkCcw>(ref this);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EndFigure(D2D1_FIGURE_END figureEnd)
    {
        CD2D1SimplifiedGeometrySinkCcw.EndFigureImpl<CD2D1GeometrySinkCcw>(ref this, figureEnd);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFillMode(D2D1_FILL_MODE fillMode)
    {
        CD2D1SimplifiedGeometrySinkCcw.SetFillModeImpl<CD2D1GeometrySinkCcw>(ref this, fillMode);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetSegmentFlags(D2D1_PATH_SEGMENT vertexFlags)
    {
        CD2D1SimplifiedGeometrySinkCcw.SetSegmentFlagsImpl<CD2D1GeometrySinkCcw>(ref this, vertexFlags);
    }
    /// <summary>
    /// Module initializer registering the factory under the ID2D1GeometrySink IID. The
    /// ID2D1SimplifiedGeometrySink IID is passed as the extra IID because this struct implements
    /// that base interface too.
    /// </summary>
    [global::System.Runtime.CompilerServices.ModuleInitializer]
    internal static unsafe void Register()
    {
        global::System.Guid id = (global::System.Guid)global::TerraFX.Interop.Windows.Windows.__uuidof<global::TerraFX.Interop.DirectX.ID2D1GeometrySink>();
        global::System.Guid simplifiedSinkId = (global::System.Guid)global::TerraFX.Interop.Windows.Windows.__uuidof<global::TerraFX.Interop.DirectX.ID2D1SimplifiedGeometrySink>();
        global::PaintDotNet.Interop.ComObject.RegisterCcwFactory<global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw, global::PaintDotNet.Direct2D1.IGeometrySink>(id, new ReadOnlySpan<global::System.Guid>(in simplifiedSinkId));
    }
    static unsafe global::System.Guid* global::TerraFX.Interop.INativeGuid.NativeGuid
    {
        get
        {
            // Supplies an IID pointer kept by NativeGuidHelper for this struct type, which is what
            // INativeGuid requires.
            return global::PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw>();
        }
    }
    /// <summary>
    /// Measures the byte offset of vtblInternalIUnknown inside a zeroed local; it sits after the
    /// first pointer field, so it is 8 in a 64-bit process and 4 in a 32-bit one.
    /// </summary>
    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1GeometrySinkCcw cD2D1GeometrySinkCcw = default(global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw);
        return (long)(void*)(byte*)(&cD2D1GeometrySinkCcw.generatedFields.vtblInternalIUnknown) - (long)(void*)(byte*)(&cD2D1GeometrySinkCcw);
    }
    /// <summary>
    /// Calls through the internal IUnknown pass the address of the vtblInternalIUnknown field;
    /// subtracting the offset gives the struct start. Example: with the struct at 2000 on 64-bit,
    /// 2008 minus 8 is 2000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CD2D1GeometrySinkCcw* GetThisFromInternalIUnknownThis(CD2D1GeometrySinkCcw* pInternalIUnknownThis)
    {
        return (CD2D1GeometrySinkCcw*)((nuint)pInternalIUnknownThis - (nuint)__offsetof_vtblInternalIUnknown);
    }
    /// <summary>
    /// Sets up freshly allocated wrapper memory with a count of 0, so the caller must AddRef before
    /// handing it out. On a handle-rent failure it records the exception with ExceptionTunnel and
    /// returns its HRESULT instead of S_OK.
    /// </summary>
    public unsafe HRESULT Initialize(IUnknown* pUnkOuter, IGeometrySink @object, bool disposeObject)
    {
        generatedFields.vtbl = __vtblStatic;
        generatedFields.vtblInternalIUnknown = __vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;
        // Not aggregated: pUnkOuter points at this wrapper's own internal IUnknown, so the main
        // table's IUnknown calls reach the internal methods.
        if ((nint)pUnkOuter == 0)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }
        try
        {
            // A Normal handle keeps the managed sink alive while native code holds the wrapper.
            generatedFields.objectHandle = global::PaintDotNet.Runtime.GCHandlePool.Shared.Rent<global::PaintDotNet.Direct2D1.IGeometrySink>(@object, GCHandleType.Normal);
        }
        catch (global::System.Exception exception)
        {
            global::PaintDotNet.Interop.ExceptionTunnel.SetException(exception);
            return (HRESULT)exception.HResult;
        }
        return S.S_OK;
    }
    /// <summary>
    /// Runs when InternalRelease reaches zero. Dispose comes first to release the held exception,
    /// then the managed sink is disposed if this wrapper owns it. A failure in either step becomes
    /// FailFastException, so nothing escapes into native code.
    /// </summary>
    private unsafe void FinalRelease()
    {
        try
        {
            Dispose();
        }
        catch (Exception exception)
        {
            throw new FailFastException(exception);
        }
        // Without disposeObject the managed sink is left for its other holders.
        if (generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception exception3)
            {
                throw new FailFastException(exception3);
            }
        }
        // Returned after disposal because GetObject reads the sink through this handle.
        global::PaintDotNet.Runtime.GCHandlePool.Shared.Return<global::PaintDotNet.Direct2D1.IGeometrySink>(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        // Frees the memory this struct lives in, so it is the last step; no field may be touched
        // afterwards.
        global::PaintDotNet.Interop.ComObject.FreeComObject<global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw>(ref this);
    }
    /// <summary>
    /// Releases only the exception handle, not the managed sink.
    /// </summary>
    private void Dispose()
    {
        exception.Dispose();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CD2D1GeometrySinkCcw* GetThis()
    {
        return (CD2D1GeometrySinkCcw*)Unsafe.AsPointer(ref this);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public global::PaintDotNet.Direct2D1.IGeometrySink GetObject()
    {
        return generatedFields.objectHandle.Target;
    }
    /// <summary>
    /// The main interface's IUnknown members delegate to pUnkOuter: the aggregating outer object,
    /// or this wrapper's internal IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint AddRef()
    {
        return generatedFields.pUnkOuter->AddRef();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint Release()
    {
        return generatedFields.pUnkOuter->Release();
    }
    /// <summary>
    /// Static entry points stored in the main vtable. The interface pointer native code passes
    /// equals the struct address because vtbl is the first field, and each one forwards to the
    /// matching instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int QueryInterface(CD2D1GeometrySinkCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)(*pThis).QueryInterface(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint AddRef(CD2D1GeometrySinkCcw* pThis)
    {
        return (*pThis).AddRef();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint Release(CD2D1GeometrySinkCcw* pThis)
    {
        return (*pThis).Release();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void SetFillMode(CD2D1GeometrySinkCcw* pThis, D2D1_FILL_MODE arg1)
    {
        (*pThis).SetFillMode(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void SetSegmentFlags(CD2D1GeometrySinkCcw* pThis, D2D1_PATH_SEGMENT arg1)
    {
        (*pThis).SetSegmentFlags(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void BeginFigure(CD2D1GeometrySinkCcw* pThis, D2D_POINT_2F arg1, D2D1_FIGURE_BEGIN arg2)
    {
        (*pThis).BeginFigure(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void AddLines(CD2D1GeometrySinkCcw* pThis, D2D_POINT_2F* arg1, uint arg2)
    {
        (*pThis).AddLines(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void AddBeziers(CD2D1GeometrySinkCcw* pThis, D2D1_BEZIER_SEGMENT* arg1, uint arg2)
    {
        (*pThis).AddBeziers(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void EndFigure(CD2D1GeometrySinkCcw* pThis, D2D1_FIGURE_END arg1)
    {
        (*pThis).EndFigure(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int Close(CD2D1GeometrySinkCcw* pThis)
    {
        // The HRESULT travels back as a plain int, the thunk's native return type.
        return (int)(*pThis).Close();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void AddLine(CD2D1GeometrySinkCcw* pThis, D2D_POINT_2F arg1)
    {
        (*pThis).AddLine(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void AddBezier(CD2D1GeometrySinkCcw* pThis, D2D1_BEZIER_SEGMENT* arg1)
    {
        (*pThis).AddBezier(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void AddQuadraticBezier(CD2D1GeometrySinkCcw* pThis, D2D1_QUADRATIC_BEZIER_SEGMENT* arg1)
    {
        (*pThis).AddQuadraticBezier(arg1);
    }
    /// <summary>
    /// The count arrives unchecked; only the span constructor in the instance method limits it.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void AddQuadraticBeziers(CD2D1GeometrySinkCcw* pThis, D2D1_QUADRATIC_BEZIER_SEGMENT* arg1, uint arg2)
    {
        (*pThis).AddQuadraticBeziers(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void AddArc(CD2D1GeometrySinkCcw* pThis, D2D1_ARC_SEGMENT* arg1)
    {
        (*pThis).AddArc(arg1);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Returns the count after incrementing; Interlocked keeps concurrent AddRef and Release
        // calls from losing updates.
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the call that takes the count from 1 to 0 sees num == 0, so FinalRelease runs once.
        // Example: two holders release together; one gets 1, the other gets 0 and frees.
        int num = Interlocked.Decrement(ref generatedFields.refCount);
        if (num == 0)
        {
            FinalRelease();
        }
        return (uint)num;
    }
    /// <summary>
    /// Internal IUnknown entry points first map the incoming field pointer back to the struct
    /// start.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int InternalQueryInterface(CD2D1GeometrySinkCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)(*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalQueryInterface(riid, ppvObject);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint InternalAddRef(CD2D1GeometrySinkCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalAddRef();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint InternalRelease(CD2D1GeometrySinkCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalRelease();
    }
    /// <summary>
    /// These vtables are shared by every instance; Initialize copies the pointers into each struct.
    /// </summary>
    private static readonly unsafe global::TerraFX.Interop.DirectX.ID2D1GeometrySink.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw>* __vtblStatic = CreateVtbl();
    private static readonly unsafe global::TerraFX.Interop.Windows.IUnknown.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw>* __vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once when the statics initialize and used by every GetThisFromInternalIUnknownThis
    /// call.
    /// </summary>
    private static readonly long __offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    [StructLayout(LayoutKind.Sequential)]
    private struct GeneratedFields
    {
        /// <summary>
        /// Must stay first: native callers read the vtable from offset 0 of the struct address.
        /// </summary>
        public unsafe global::TerraFX.Interop.DirectX.ID2D1GeometrySink.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw>* vtbl;
        /// <summary>
        /// Second pointer, the internal IUnknown identity; GetOffsetOfVtblInternalIUnknown measures
        /// its offset.
        /// </summary>
        public unsafe global::TerraFX.Interop.Windows.IUnknown.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometrySinkCcw>* vtblInternalIUnknown;
        public unsafe global::TerraFX.Interop.Windows.IUnknown* pUnkOuter;
        public global::PaintDotNet.Runtime.GCHandleT<global::PaintDotNet.Direct2D1.IGeometrySink> objectHandle;
        /// <summary>
        /// Set by Initialize; when true, FinalRelease disposes the managed sink.
        /// </summary>
        public bool disposeObject;
        /// <summary>
        /// Starts at 0 in Initialize and changes only through Interlocked calls.
        /// </summary>
        public int refCount;
    }
}
