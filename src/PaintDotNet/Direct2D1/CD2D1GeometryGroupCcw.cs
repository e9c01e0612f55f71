/*
 * Exposes a managed IGeometryGroup to native callers as a COM ID2D1GeometryGroup, reached through
 * the static UnmanagedCallersOnly entry points below. Each entry point receives the native
 * interface pointer, dereferences it to this struct and calls an instance method. The general
 * geometry queries go on to shared CD2D1GeometryCcw implementations, while the group-specific
 * members read the wrapped object through a GCHandle kept in generatedFields. Initialize must run
 * before any call: it installs both vtables, chooses the IUnknown that public
 * QueryInterface/AddRef/Release delegate to, and rents the handle. Lifetime is tracked in
 * refCount, and when InternalRelease drops it to zero, FinalRelease optionally disposes the
 * object, returns the handle and frees the native memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1GeometryGroup, IGeometryGroup>]
internal unsafe partial struct CD2D1GeometryGroupCcw
    : ID2D1GeometryGroup.Interface,
      INativeGuid,
      IComCallableWrapper<IGeometryGroup>,
      IComGetObject<IGeometryGroup>
{
    /// <summary>
    /// All per-instance native state lives in this one field, whose layout decides which address
    /// each vtable call arrives with.
    /// </summary>
    private GeneratedFields generatedFields;

    /// <summary>
    /// The ID2D1Resource member is handled by a shared generic helper; passing this struct as the
    /// type argument lets one implementation serve every wrapper kind.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory) =>
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1GeometryGroupCcw>(ref this, factory);

    /// <summary>
    /// Native entry point: pThis is the interface pointer the caller holds, which is this struct's
    /// address, so dereferencing it reaches the instance state.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetFactory(CD2D1GeometryGroupCcw* pThis, ID2D1Factory** factory)
    {
        (*pThis).GetFactory(factory);
    }

    /// <summary>
    /// The ID2D1Geometry members from here on all use the same shape: a public instance method
    /// passes ref this to the matching CD2D1GeometryCcw *Impl helper.
    /// </summary>
    public HRESULT GetBounds(D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds) =>
        CD2D1GeometryCcw.GetBoundsImpl<CD2D1GeometryGroupCcw>(ref this, worldTransform, bounds);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetBounds(CD2D1GeometryGroupCcw* pThis, D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
    {
        // The HRESULT from the helper comes back to native code as a plain int.
        return (*pThis).GetBounds(worldTransform, bounds);
    }

    public HRESULT GetWidenedBounds(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_RECT_F* bounds)
    {
        return CD2D1GeometryCcw.GetWidenedBoundsImpl<CD2D1GeometryGroupCcw>(
            ref this,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            bounds);
    }

    /// <summary>
    /// Entry points whose names end in 1 go through a private instance method of the same name,
    /// which only calls the public method. Those calls therefore reach the same shared helper as
    /// managed callers of the public methods.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetWidenedBounds1(
        CD2D1GeometryGroupCcw* pThis,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_RECT_F* bounds)
    {
        return (*pThis).GetWidenedBounds1(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
    }

    private HRESULT GetWidenedBounds1(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_RECT_F* bounds)
    {
        return GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
    }

    public HRESULT StrokeContainsPoint(
        D2D_POINT_2F point,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
    {
        return CD2D1GeometryCcw.StrokeContainsPointImpl<CD2D1GeometryGroupCcw>(
            ref this,
            point,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            contains);
    }

    /// <summary>
    /// pThis is dereferenced and every argument is passed on unchanged; any null check on contains
    /// is left to the shared helper.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int StrokeContainsPoint1(
        CD2D1GeometryGroupCcw* pThis,
        D2D_POINT_2F point,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
    {
        return (*pThis).StrokeContainsPoint1(
            point,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            contains);
    }

    private HRESULT StrokeContainsPoint1(
        D2D_POINT_2F point,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
    {
        return StrokeContainsPoint(
            point,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            contains);
    }

    public HRESULT FillContainsPoint(
        D2D_POINT_2F point,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
    {
        return CD2D1GeometryCcw.FillContainsPointImpl<CD2D1GeometryGroupCcw>(
            ref this,
            point,
            worldTransform,
            flatteningTolerance,
            contains);
    }

    /// <summary>
    /// Follows the same three-step chain as the other geometry members: entry point, private 1
    /// method, public method, then shared helper.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int FillContainsPoint1(
        CD2D1GeometryGroupCcw* pThis,
        D2D_POINT_2F point,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
    {
        return (*pThis).FillContainsPoint1(point, worldTransform, flatteningTolerance, contains);
    }

    private HRESULT FillContainsPoint1(
        D2D_POINT_2F point,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
    {
        return FillContainsPoint(point, worldTransform, flatteningTolerance, contains);
    }

    /// <summary>
    /// inputGeometry is a native pointer that goes straight to the shared helper; this method
    /// neither adds nor releases a reference on it.
    /// </summary>
    public HRESULT CompareWithGeometry(
        ID2D1Geometry* inputGeometry,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        D2D1_GEOMETRY_RELATION* relation)
    {
        return CD2D1GeometryCcw.CompareWithGeometryImpl<CD2D1GeometryGroupCcw>(
            ref this,
            inputGeometry,
            inputGeometryTransform,
            flatteningTolerance,
            relation);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int CompareWithGeometry1(
        CD2D1GeometryGroupCcw* pThis,
        ID2D1Geometry* inputGeometry,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        D2D1_GEOMETRY_RELATION* relation)
    {
        return (*pThis).CompareWithGeometry1(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
    }

    private HRESULT CompareWithGeometry1(
        ID2D1Geometry* inputGeometry,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        D2D1_GEOMETRY_RELATION* relation)
    {
        return CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
    }

    /// <summary>
    /// The results are written into the caller's geometrySink by the shared helper; this wrapper
    /// only routes the call.
    /// </summary>
    public HRESULT Simplify(
        D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.SimplifyImpl<CD2D1GeometryGroupCcw>(
            ref this,
            simplificationOption,
            worldTransform,
            flatteningTolerance,
            geometrySink);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Simplify1(
        CD2D1GeometryGroupCcw* pThis,
        D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return (*pThis).Simplify1(simplificationOption, worldTransform, flatteningTolerance, geometrySink);
    }

    private HRESULT Simplify1(
        D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);
    }

    /// <summary>
    /// The tessellationSink is passed through unchanged, just as the other sinks are.
    /// </summary>
    public HRESULT Tessellate(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1TessellationSink* tessellationSink)
    {
        return CD2D1GeometryCcw.TessellateImpl<CD2D1GeometryGroupCcw>(
            ref this,
            worldTransform,
            flatteningTolerance,
            tessellationSink);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Tessellate1(
        CD2D1GeometryGroupCcw* pThis,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1TessellationSink* tessellationSink)
    {
        return (*pThis).Tessellate1(worldTransform, flatteningTolerance, tessellationSink);
    }

    private HRESULT Tessellate1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1TessellationSink* tessellationSink)
    {
        return Tessellate(worldTransform, flatteningTolerance, tessellationSink);
    }

    /// <summary>
    /// The combineMode value is passed through unchanged to the shared helper, so nothing here
    /// checks that it is in range.
    /// </summary>
    public HRESULT CombineWithGeometry(
        ID2D1Geometry* inputGeometry,
        D2D1_COMBINE_MODE combineMode,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.CombineWithGeometryImpl<CD2D1GeometryGroupCcw>(
            ref this,
            inputGeometry,
            combineMode,
            inputGeometryTransform,
            flatteningTolerance,
            geometrySink);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int CombineWithGeometry1(
        CD2D1GeometryGroupCcw* pThis,
        ID2D1Geometry* inputGeometry,
        D2D1_COMBINE_MODE combineMode,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return (*pThis).CombineWithGeometry1(
            inputGeometry,
            combineMode,
            inputGeometryTransform,
            flatteningTolerance,
            geometrySink);
    }

    private HRESULT CombineWithGeometry1(
        ID2D1Geometry* inputGeometry,
        D2D1_COMBINE_MODE combineMode,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CombineWithGeometry(
            inputGeometry,
            combineMode,
            inputGeometryTransform,
            flatteningTolerance,
            geometrySink);
    }

    /// <summary>
    /// The result goes into geometrySink, just as it does for Simplify and CombineWithGeometry.
    /// </summary>
    public HRESULT Outline(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.OutlineImpl<CD2D1GeometryGroupCcw>(
            ref this,
            worldTransform,
            flatteningTolerance,
            geometrySink);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Outline1(
        CD2D1GeometryGroupCcw* pThis,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return (*pThis).Outline1(worldTransform, flatteningTolerance, geometrySink);
    }

    private HRESULT Outline1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return Outline(worldTransform, flatteningTolerance, geometrySink);
    }

    /// <summary>
    /// The area is written through the area pointer by the shared helper; this method returns only
    /// its HRESULT.
    /// </summary>
    public HRESULT ComputeArea(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* area)
    {
        return CD2D1GeometryCcw.ComputeAreaImpl<CD2D1GeometryGroupCcw>(
            ref this,
            worldTransform,
            flatteningTolerance,
            area);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int ComputeArea1(
        CD2D1GeometryGroupCcw* pThis,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* area)
    {
        return (*pThis).ComputeArea1(worldTransform, flatteningTolerance, area);
    }

    private HRESULT ComputeArea1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* area)
    {
        return ComputeArea(worldTransform, flatteningTolerance, area);
    }

    /// <summary>
    /// Like ComputeArea, the result travels through an out pointer, and only the status is
    /// returned.
    /// </summary>
    public HRESULT ComputeLength(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* length)
    {
        return CD2D1GeometryCcw.ComputeLengthImpl<CD2D1GeometryGroupCcw>(
            ref this,
            worldTransform,
            flatteningTolerance,
            length);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int ComputeLength1(
        CD2D1GeometryGroupCcw* pThis,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* length)
    {
        return (*pThis).ComputeLength1(worldTransform, flatteningTolerance, length);
    }

    private HRESULT ComputeLength1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* length)
    {
        return ComputeLength(worldTransform, flatteningTolerance, length);
    }

    /// <summary>
    /// The point and unitTangentVector out pointers are both handed to the shared helper as is.
    /// </summary>
    public HRESULT ComputePointAtLength(
        float length,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_POINT_2F* point,
        D2D_POINT_2F* unitTangentVector)
    {
        return CD2D1GeometryCcw.ComputePointAtLengthImpl<CD2D1GeometryGroupCcw>(
            ref this,
            length,
            worldTransform,
            flatteningTolerance,
            point,
            unitTangentVector);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int ComputePointAtLength1(
        CD2D1GeometryGroupCcw* pThis,
        float length,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_POINT_2F* point,
        D2D_POINT_2F* unitTangentVector)
    {
        return (*pThis).ComputePointAtLength1(
            length,
            worldTransform,
            flatteningTolerance,
            point,
            unitTangentVector);
    }

    private HRESULT ComputePointAtLength1(
        float length,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_POINT_2F* point,
        D2D_POINT_2F* unitTangentVector)
    {
        return ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);
    }

    /// <summary>
    /// strokeStyle may be null at the native level; this wrapper forwards it without checking.
    /// </summary>
    public HRESULT Widen(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return CD2D1GeometryCcw.WidenImpl<CD2D1GeometryGroupCcw>(
            ref this,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            geometrySink);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Widen1(
        CD2D1GeometryGroupCcw* pThis,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return (*pThis).Widen1(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
    }

    private HRESULT Widen1(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
    }

    /// <summary>
    /// The native signature has no HRESULT, so an exception cannot be reported directly. It is
    /// stored with ExceptionTunnel, and ALTERNATE is returned as a fallback value.
    /// </summary>
    public D2D1_FILL_MODE GetFillMode()
    {
        try
        {
            // The managed FillMode is cast straight to the native enum, so the two enums are
            // assumed to share their numeric values.
            return (D2D1_FILL_MODE)GetObject().FillMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return D2D1_FILL_MODE.D2D1_FILL_MODE_ALTERNATE;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static D2D1_FILL_MODE GetFillMode(CD2D1GeometryGroupCcw* pThis)
    {
        return (*pThis).GetFillMode();
    }

    /// <summary>
    /// On failure the exception is tunnelled and 0 is returned, so to a native caller a failing
    /// group looks like an empty one.
    /// </summary>
    public uint GetSourceGeometryCount()
    {
        try
        {
            // The int Count is cast to uint; a count from a list is never negative.
            return (uint)GetObject().SourceGeometries.Count;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint GetSourceGeometryCount(CD2D1GeometryGroupCcw* pThis)
    {
        return (*pThis).GetSourceGeometryCount();
    }

    /// <summary>
    /// Fills the caller's array with up to geometriesCount source geometries. Any exception,
    /// including one partway through, is tunnelled rather than thrown, because the native signature
    /// returns void.
    /// </summary>
    public void GetSourceGeometries(ID2D1Geometry** geometries, uint geometriesCount)
    {
        try
        {
            // A zero count returns before the buffer is looked at, so a null buffer with zero
            // count is accepted without error.
            if (geometriesCount == 0)
            {
                return;
            }

            Validate.IsNotNull(geometries);

            // checked throws OverflowException for counts above int.MaxValue, and that exception
            // is then tunnelled. Without it, the cast would wrap to a negative capacity.
            int capacity = checked((int)geometriesCount);
            // Every slot is cleared before any is filled. Slots past the group's count, and slots
            // not reached after a failure, then hold null rather than caller garbage.
            for (int i = 0; i < capacity; i++)
            {
                geometries[i] = null;
            }

            IReadOnlyList<IGeometry> sourceGeometries = GetObject().SourceGeometries;
            // Only min(capacity, count) slots are filled. For example, a 5-slot buffer and 3
            // sources leave slots 3 and 4 null, while a 2-slot buffer and 5 sources return only
            // the first 2.
            int count = Int32.Min(capacity, sourceGeometries.Count);

            for (int i = 0; i < count; i++)
            {
                // Each slot gets a native ID2D1Geometry for the managed source. A failing HRESULT
                // throws, which stops the loop and leaves the remaining slots null.
                ComObject.GetIUnknown<ID2D1Geometry>(sourceGeometries[i], &geometries[i]).ThrowOnError();
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static void GetSourceGeometries(CD2D1GeometryGroupCcw* pThis, ID2D1Geometry** geometries, uint geometriesCount)
    {
        (*pThis).GetSourceGeometries(geometries, geometriesCount);
    }

    /// <summary>
    /// Runs automatically when the module loads, so the factory is registered before any wrapper
    /// for IGeometryGroup is requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // Besides its own IID, the factory is registered with the IIDs of the base interfaces
        // ID2D1Geometry and ID2D1Resource.
        ComObject.RegisterCcwFactory<CD2D1GeometryGroupCcw, IGeometryGroup>(
            typeof(ID2D1GeometryGroup).GUID,
            [typeof(ID2D1Geometry).GUID, typeof(ID2D1Resource).GUID]);
    }

    /// <summary>
    /// Supplies a pointer to the native GUID for this wrapper type, as the INativeGuid contract
    /// requires.
    /// </summary>
    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1GeometryGroupCcw>();

    /// <summary>
    /// Works out the byte offset of vtblInternalIUnknown inside the struct. Only field addresses
    /// are read, so the uninitialised local and SkipInit do no harm.
    /// </summary>
    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1GeometryGroupCcw instance;
        Unsafe.SkipInit(out instance);
        // With 8-byte pointers, vtblInternalIUnknown is 8 bytes past vtbl, since it is the next
        // field of GeneratedFields.
        return (nint)(&instance.generatedFields.vtblInternalIUnknown) - (nint)(&instance);
    }

    /// <summary>
    /// Calls through the internal IUnknown vtable arrive with the address of the
    /// vtblInternalIUnknown field rather than the struct. Subtracting the stored offset recovers
    /// the struct's start.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CD2D1GeometryGroupCcw* GetThisFromInternalIUnknownThis(CD2D1GeometryGroupCcw* pInternalIUnknownThis)
    {
        return (CD2D1GeometryGroupCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Static initialisers run in textual order, so both vtables and the offset are ready before
    /// any instance is initialised. All instances share these tables.
    /// </summary>
    private static readonly ID2D1GeometryGroup.Vtbl<CD2D1GeometryGroupCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1GeometryGroupCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// vtbl must stay the first field, so the public interface pointer equals the struct's address
    /// that the entry points dereference.
    /// </summary>
    private struct GeneratedFields
    {
        public ID2D1GeometryGroup.Vtbl<CD2D1GeometryGroupCcw>* vtbl;
        /// <summary>
        /// This second vtable gives the wrapper its own non-delegating IUnknown, used for the
        /// reference count when it is not aggregated.
        /// </summary>
        public IUnknown.Vtbl<CD2D1GeometryGroupCcw>* vtblInternalIUnknown;
        /// <summary>
        /// The IUnknown that every public QueryInterface/AddRef/Release call is forwarded to: the
        /// aggregating outer object, or this wrapper's internal IUnknown.
        /// </summary>
        public IUnknown* pUnkOuter;
        /// <summary>
        /// A Normal GCHandle keeps the managed object alive while native code holds references,
        /// since the GC cannot see native pointers.
        /// </summary>
        public GCHandleT<IGeometryGroup> objectHandle;
        /// <summary>
        /// Decides whether FinalRelease disposes the wrapped object.
        /// </summary>
        public bool disposeObject;
        /// <summary>
        /// Counted only through the Internal* methods, using Interlocked so that references can be
        /// added and released from any thread.
        /// </summary>
        public int refCount;
    }

    /// <summary>
    /// Must be called once on freshly allocated native memory before the pointer is handed out. A
    /// failed handle rental returns the exception's HRESULT, leaving objectHandle unset.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IGeometryGroup @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at 0, so the first InternalAddRef returns 1.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        // Without an outer object, public IUnknown calls loop back to this wrapper's internal
        // IUnknown, so one count governs the lifetime.
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return S.S_OK;
    }

    /// <summary>
    /// Runs once, when the internal count reaches zero. After it returns, the struct's memory has
    /// been freed and must not be touched.
    /// </summary>
    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        // Disposal happens before the handle is returned, because GetObject reads through that
        // handle.
        if (generatedFields.disposeObject)
        {
            try
            {
                GetObject()?.Dispose();
            }
            catch (Exception ex)
            {
                // An exception thrown while disposing is turned into a FailFastException instead
                // of being tunnelled.
                throw new FailFastException(ex);
            }
        }

        // The handle goes back to the shared pool, and pUnkOuter is cleared before the memory is
        // freed.
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    /// <summary>
    /// Valid only because instances live at fixed native addresses; for a struct on the managed
    /// heap, the pointer could move.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1GeometryGroupCcw* GetThis()
    {
        return (CD2D1GeometryGroupCcw*)Unsafe.AsPointer(ref this);
    }

    /// <summary>
    /// Reads the target of the rented handle, so it is meaningful only between Initialize and
    /// FinalRelease.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometryGroup GetObject()
    {
        return generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// Delegates to pUnkOuter, so when aggregated, identity and lifetime belong to the outer
    /// object.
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

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CD2D1GeometryGroupCcw* pThis, Guid* arg1, void** arg2)
    {
        return (*pThis).QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CD2D1GeometryGroupCcw* pThis)
    {
        return (*pThis).AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CD2D1GeometryGroupCcw* pThis)
    {
        return (*pThis).Release();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Returns the incremented count, so concurrent callers each see a distinct value.
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // The decremented value is kept in a local, because after FinalRelease the field's memory
        // is gone.
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);

        // Only the caller whose decrement reaches exactly zero runs FinalRelease, so it runs once.
        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    /// <summary>
    /// The internal IUnknown entry points first adjust the pointer back to the struct's start, then
    /// call the instance methods.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CD2D1GeometryGroupCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CD2D1GeometryGroupCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CD2D1GeometryGroupCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalRelease();
    }
}
