/*
 * Exposes a managed IEllipseGeometry to native callers as a COM object answering for
 * ID2D1EllipseGeometry and its ID2D1Geometry and ID2D1Resource bases. The static
 * UnmanagedCallersOnly methods take a pointer to the struct and forward to instance methods; most
 * geometry work is handed to shared helpers in CD2D1GeometryCcw and CD2D1ResourceCcw, while
 * GetEllipse reads the managed object directly. Each instance carries two vtable pointers: the
 * public interface, whose IUnknown methods forward to pUnkOuter, and an internal IUnknown, whose
 * AddRef and Release drive refCount. Initialize must run before any other call, and the release
 * that brings refCount to zero runs FinalRelease, which disposes the object if asked, returns the
 * GC handle and frees the memory.
 */
using System;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Diagnostics;
using static System.Runtime.InteropServices.GCHandleType;
using static TerraFX.Interop.Windows.S;
namespace PaintDotNet.Direct2D1;
[ComCallableWrapperImpl<ID2D1EllipseGeometry, IEllipseGeometry>]
internal unsafe partial struct CD2D1EllipseGeometryCcw
    : ID2D1EllipseGeometry.Interface,
      INativeGuid,
      IComCallableWrapper<IEllipseGeometry>,
      IComGetObject<IEllipseGeometry>
{
    /// <summary>
    /// Holds all per-instance state; the offset helpers below depend on its field order and on it
    /// being the struct's first field.
    /// </summary>
    private GeneratedFields generatedFields;
    /// <summary>
    /// Runs once when the module loads, passing ComObject the ID2D1EllipseGeometry IID on its own,
    /// the IIDs of its two base interfaces as a separate list, and the wrapper and managed
    /// interface types.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid1 = (Guid)TerraFX.Interop.Windows.Windows.__uuidof<ID2D1EllipseGeometry>();
        ReadOnlySpan<Guid> iids = [
            (Guid)TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Geometry>(),
            (Guid)TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Resource>(),
        ];
        ComObject.RegisterCcwFactory<CD2D1EllipseGeometryCcw, IEllipseGeometry>(iid1, iids);
    }
    /// <summary>
    /// Supplies the IID pointer for this wrapper type from NativeGuidHelper; it is static, so no
    /// instance is involved.
    /// </summary>
    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1EllipseGeometryCcw>();
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        // Only field addresses are read, so the local is left uninitialized to avoid zeroing it.
        // vtbl is a pointer and comes first, so on a 64-bit process vtblInternalIUnknown lands at
        // byte 8 and the result is 8; dividing by 1 keeps the value in bytes.
        CD2D1EllipseGeometryCcw dummy;
        Unsafe.SkipInit(out dummy);
        long result = ((nint)(&dummy.generatedFields.vtblInternalIUnknown) - (nint)(&dummy)) / 1;
        return result;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1EllipseGeometryCcw* GetThisFromInternalIUnknownThis(CD2D1EllipseGeometryCcw* pInternalIUnknownThis)
    {
        // Native calls through the internal IUnknown pass the address of the vtblInternalIUnknown
        // field rather than the start of the struct, so the stored offset is subtracted to recover
        // it: an incoming 0x1008 with offset 8 gives 0x1000.
        return (CD2D1EllipseGeometryCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }
    /// <summary>
    /// Shared by every instance. Static initializers run in textual order, so the offset is
    /// computed after both vtables are built.
    /// </summary>
    private static readonly ID2D1EllipseGeometry.Vtbl<CD2D1EllipseGeometryCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1EllipseGeometryCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    private struct GeneratedFields
    {
        /// <summary>
        /// Must stay the first field, because COM treats a pointer to the object as a pointer to
        /// its vtable pointer; the public thunks rely on this to use pThis as the struct.
        /// </summary>
        public ID2D1EllipseGeometry.Vtbl<CD2D1EllipseGeometryCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1EllipseGeometryCcw>* vtblInternalIUnknown;
        /// <summary>
        /// Either the aggregating outer object or, when there is none, this object's internal
        /// IUnknown; every public QueryInterface, AddRef and Release goes through it.
        /// </summary>
        public IUnknown* pUnkOuter;
        /// <summary>
        /// A Normal-type handle, so the managed object stays alive for as long as this native
        /// object holds the handle.
        /// </summary>
        public GCHandleT<IEllipseGeometry> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Counts references taken through the internal IUnknown only; it is changed with
        /// Interlocked operations.
        /// </summary>
        public int refCount;
    }
    /// <summary>
    /// Sets every field, and leaves refCount at 0. With a null pUnkOuter the object uses the
    /// pointer from GetInternalIUnknown as its own outer, so public reference counting ends up on
    /// refCount.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IEllipseGeometry @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }
        try
        {
            // Renting can throw; the exception is parked in ExceptionTunnel and its HResult
            // returned, so the native caller sees a failure code instead of a managed exception
            // crossing the boundary.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
        return S_OK;
    }
    /// <summary>
    /// Runs exactly once, from the InternalRelease call that sees the count reach zero.
    /// </summary>
    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        { throw new FailFastException(ex); }
        // The object is disposed before its handle is returned because GetObject reads the object
        // through that handle; a failing Dispose ends the process through FailFastException.
        if (generatedFields.disposeObject)
        {
            try
            {
                (GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            { throw new FailFastException(ex); }
        }
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, Normal);
        generatedFields.pUnkOuter = null;
        // Frees this struct's memory, so it must be the last step; no field may be touched
        // afterward.
        ComObject.FreeComObject(ref this);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1EllipseGeometryCcw* GetThis()
    {
        fixed (CD2D1EllipseGeometryCcw* @this = &this)
        {
            return @this;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEllipseGeometry GetObject()
    {
        // The null-forgiving operator assumes the handle is still rented, which holds between a
        // successful Initialize and FinalRelease.
        return generatedFields.objectHandle.Target!;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // Delegating to pUnkOuter keeps identity and reference counts with the outer object when
        // aggregated.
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
    /// Native entry point for the public vtable; the HRESULT is cast to int to match the unmanaged
    /// return type.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CD2D1EllipseGeometryCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)pThis->QueryInterface(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CD2D1EllipseGeometryCcw* pThis)
    {
        return pThis->AddRef();
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CD2D1EllipseGeometryCcw* pThis)
    {
        return pThis->Release();
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetFactory(CD2D1EllipseGeometryCcw* pThis, ID2D1Factory** arg1)
    {
        pThis->GetFactory(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetBounds(CD2D1EllipseGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, D2D_RECT_F* arg2)
    {
        return (int)pThis->GetBounds(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetWidenedBounds1(CD2D1EllipseGeometryCcw* pThis, float arg1, ID2D1StrokeStyle* arg2, D2D_MATRIX_3X2_F* arg3, float arg4, D2D_RECT_F* arg5)
    {
        return (int)pThis->GetWidenedBounds1(arg1, arg2, arg3, arg4, arg5);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int StrokeContainsPoint1(CD2D1EllipseGeometryCcw* pThis, D2D_POINT_2F arg1, float arg2, ID2D1StrokeStyle* arg3, D2D_MATRIX_3X2_F* arg4, float arg5, BOOL* arg6)
    {
        return (int)pThis->StrokeContainsPoint1(arg1, arg2, arg3, arg4, arg5, arg6);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int FillContainsPoint1(CD2D1EllipseGeometryCcw* pThis, D2D_POINT_2F arg1, D2D_MATRIX_3X2_F* arg2, float arg3, BOOL* arg4)
    {
        return (int)pThis->FillContainsPoint1(arg1, arg2, arg3, arg4);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int CompareWithGeometry1(CD2D1EllipseGeometryCcw* pThis, ID2D1Geometry* arg1, D2D_MATRIX_3X2_F* arg2, float arg3, D2D1_GEOMETRY_RELATION* arg4)
    {
        return (int)pThis->CompareWithGeometry1(arg1, arg2, arg3, arg4);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Simplify1(CD2D1EllipseGeometryCcw* pThis, D2D1_GEOMETRY_SIMPLIFICATION_OPTION arg1, D2D_MATRIX_3X2_F* arg2, float arg3, ID2D1SimplifiedGeometrySink* arg4)
    {
        return (int)pThis->Simplify1(arg1, arg2, arg3, arg4);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Tessellate1(CD2D1EllipseGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, ID2D1TessellationSink* arg3)
    {
        return (int)pThis->Tessellate1(arg1, arg2, arg3);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int CombineWithGeometry1(CD2D1EllipseGeometryCcw* pThis, ID2D1Geometry* arg1, D2D1_COMBINE_MODE arg2, D2D_MATRIX_3X2_F* arg3, float arg4, ID2D1SimplifiedGeometrySink* arg5)
    {
        return (int)pThis->CombineWithGeometry1(arg1, arg2, arg3, arg4, arg5);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Outline1(CD2D1EllipseGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, ID2D1SimplifiedGeometrySink* arg3)
    {
        return (int)pThis->Outline1(arg1, arg2, arg3);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int ComputeArea1(CD2D1EllipseGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, float* arg3)
    {
        return (int)pThis->ComputeArea1(arg1, arg2, arg3);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int ComputeLength1(CD2D1EllipseGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, float* arg3)
    {
        return (int)pThis->ComputeLength1(arg1, arg2, arg3);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int ComputePointAtLength1(CD2D1EllipseGeometryCcw* pThis, float arg1, D2D_MATRIX_3X2_F* arg2, float arg3, D2D_POINT_2F* arg4, D2D_POINT_2F* arg5)
    {
        return (int)pThis->ComputePointAtLength1(arg1, arg2, arg3, arg4, arg5);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Widen1(CD2D1EllipseGeometryCcw* pThis, float arg1, ID2D1StrokeStyle* arg2, D2D_MATRIX_3X2_F* arg3, float arg4, ID2D1SimplifiedGeometrySink* arg5)
    {
        return (int)pThis->Widen1(arg1, arg2, arg3, arg4, arg5);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetEllipse(CD2D1EllipseGeometryCcw* pThis, D2D1_ELLIPSE* arg1)
    {
        pThis->GetEllipse(arg1);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Returns the incremented count; Interlocked keeps concurrent AddRef and Release calls
        // from different threads from losing updates.
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the caller whose decrement yields zero runs FinalRelease: with a count of 1 this
        // call produces 0, frees the object and returns 0.
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }
        return (uint)refCount;
    }
    /// <summary>
    /// Native entry points for the internal IUnknown; each first converts the incoming field
    /// pointer back to the struct.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CD2D1EllipseGeometryCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CD2D1EllipseGeometryCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CD2D1EllipseGeometryCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
    /// <summary>
    /// Passes the struct by ref so the shared resource helper can reach this wrapper's managed
    /// object.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1EllipseGeometryCcw>(ref this, factory);
    }
    public HRESULT GetWidenedBounds(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_RECT_F* bounds)
    {
        // Shares CD2D1GeometryCcw's implementation with the other geometry wrappers; the generic
        // type argument lets the helper work with this struct's type.
        return CD2D1GeometryCcw.GetWidenedBoundsImpl<CD2D1EllipseGeometryCcw>(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
    }
    /// <summary>
    /// Private twin reached from the native thunk; it adds nothing beyond forwarding to the public
    /// method.
    /// </summary>
    private HRESULT GetWidenedBounds1(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_RECT_F* bounds)
    {
        return GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
    }
    public HRESULT StrokeContainsPoint(D2D_POINT_2F point, float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
    {
        // Result reporting, including how failures are turned into an HRESULT, is left to the
        // helper.
        return CD2D1GeometryCcw.StrokeContainsPointImpl<CD2D1EllipseGeometryCcw>(ref this, point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);
    }
    public HRESULT FillContainsPoint(D2D_POINT_2F point, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
    {
        return CD2D1GeometryCcw.FillContainsPointImpl<CD2D1EllipseGeometryCcw>(ref this, point, worldTransform, flatteningTolerance, contains);
    }
    public HRESULT CompareWithGeometry(ID2D1Geometry* inputGeometry, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, D2D1_GEOMETRY_RELATION* relation)
    {
        return CD2D1GeometryCcw.CompareWithGeometryImpl<CD2D1EllipseGeometryCcw>(ref this, inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
    }
    public HRESULT Simplify(D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.SimplifyImpl<CD2D1EllipseGeometryCcw>(ref this, simplificationOption, worldTransform, flatteningTolerance, geometrySink);
    }
    public HRESULT CombineWithGeometry(ID2D1Geometry* inputGeometry, D2D1_COMBINE_MODE combineMode, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.CombineWithGeometryImpl<CD2D1EllipseGeometryCcw>(ref this, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);
    }
    public HRESULT Outline(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.OutlineImpl<CD2D1EllipseGeometryCcw>(ref this, worldTransform, flatteningTolerance, geometrySink);
    }
    public HRESULT ComputeArea(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
    {
        return CD2D1GeometryCcw.ComputeAreaImpl<CD2D1EllipseGeometryCcw>(ref this, worldTransform, flatteningTolerance, area);
    }
    public HRESULT ComputeLength(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
    {
        return CD2D1GeometryCcw.ComputeLengthImpl<CD2D1EllipseGeometryCcw>(ref this, worldTransform, flatteningTolerance, length);
    }
    public HRESULT ComputePointAtLength(float length, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_POINT_2F* point, D2D_POINT_2F* unitTangentVector)
    {
        return CD2D1GeometryCcw.ComputePointAtLengthImpl<CD2D1EllipseGeometryCcw>(ref this, length, worldTransform, flatteningTolerance, point, unitTangentVector);
    }
    public HRESULT Widen(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.WidenImpl<CD2D1EllipseGeometryCcw>(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
    }
    /// <summary>
    /// GetEllipse has no return value, so a failure, such as a null ellipse rejected by Validate,
    /// can only be recorded in ExceptionTunnel, and nothing is written to the output.
    /// </summary>
    public void GetEllipse(D2D1_ELLIPSE* ellipse)
    {
        try
        {
            Validate.IsNotNull(ellipse);
            *ellipse = Unsafe.BitCast<Ellipse, D2D1_ELLIPSE>(GetObject().Ellipse);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
        }
    }
    public HRESULT GetBounds(D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
    {
        // Unlike the other geometry methods, GetBounds has no private 1-suffixed twin; its thunk
        // calls this method directly.
        return CD2D1GeometryCcw.GetBoundsImpl<CD2D1EllipseGeometryCcw>(ref this, worldTransform, bounds);
    }
    private HRESULT StrokeContainsPoint1(D2D_POINT_2F point, float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
    {
        return StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);
    }
    private HRESULT FillContainsPoint1(D2D_POINT_2F point, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
    {
        return FillContainsPoint(point, worldTransform, flatteningTolerance, contains);
    }
    private HRESULT CompareWithGeometry1(ID2D1Geometry* inputGeometry, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, D2D1_GEOMETRY_RELATION* relation)
    {
        return CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
    }
    private HRESULT Simplify1(D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);
    }
    /// <summary>
    /// Tessellate has its own private twin below, like the other geometry methods.
    /// </summary>
    public HRESULT Tessellate(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1TessellationSink* tessellationSink)
    {
        return CD2D1GeometryCcw.TessellateImpl<CD2D1EllipseGeometryCcw>(ref this, worldTransform, flatteningTolerance, tessellationSink);
    }
    private HRESULT Tessellate1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1TessellationSink* tessellationSink)
    {
        return Tessellate(worldTransform, flatteningTolerance, tessellationSink);
    }
    private HRESULT CombineWithGeometry1(ID2D1Geometry* inputGeometry, D2D1_COMBINE_MODE combineMode, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CombineWithGeometry(inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);
    }
    private HRESULT Outline1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return Outline(worldTransform, flatteningTolerance, geometrySink);
    }
    private HRESULT ComputeArea1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
    {
        return ComputeArea(worldTransform, flatteningTolerance, area);
    }
    private HRESULT ComputeLength1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
    {
        return ComputeLength(worldTransform, flatteningTolerance, length);
    }
    private HRESULT ComputePointAtLength1(float length, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_POINT_2F* point, D2D_POINT_2F* unitTangentVector)
    {
        return ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);
    }
    /// <summary>
    /// Last of the forwarding twins; each keeps the public method's parameters unchanged.
    /// </summary>
    private HRESULT Widen1(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
    }
}
