/*
 * Exposes a managed IPathGeometry to native Direct2D callers as an ID2D1PathGeometry1 COM object.
 * A module initializer registers a wrapper factory under the ID2D1PathGeometry1 IID together with
 * the IIDs of its base interfaces. The general geometry queries pass ref this to the shared
 * generic helpers in CD2D1GeometryCcw. The path-specific members call the wrapped object from
 * GetObject() themselves, check pointers and convert between native and managed types. They hand
 * any exception to ExceptionTunnel and return its HResult, and each private method ending in 1
 * forwards to its public counterpart.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Direct2D1.CD2D1GeometryCcw;

namespace PaintDotNet.Direct2D1;

#pragma warning disable IDE0018 // Inline variable declaration
#pragma warning disable IDE0060 // Remove unused parameter

/// <summary>
/// The close-to-metal Direct2D path geometry.
/// </summary>
[ComCallableWrapperImpl<ID2D1PathGeometry1, IPathGeometry>]
internal unsafe partial struct CD2D1PathGeometry1Ccw : ID2D1PathGeometry1.Interface
{
    /// <summary>
    /// Runs when the module is initialized, ahead of other code in the module, so the factory
    /// registration is in place before this wrapper can be requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // The first GUID is the primary interface; the array lists the interfaces it derives from,
        // ID2D1PathGeometry down to ID2D1Resource, registered alongside it for the same wrapper
        // type.
        ComObject.RegisterCcwFactory<CD2D1PathGeometry1Ccw, IPathGeometry>(
            typeof(ID2D1PathGeometry1).GUID,
            [
                typeof(ID2D1PathGeometry).GUID,
                typeof(ID2D1Geometry).GUID,
                typeof(ID2D1Resource).GUID,
            ]);
    }

    /// <summary>
    /// GetFactory returns no HRESULT, matching the ID2D1Resource signature, so it goes to the
    /// resource helper rather than the geometry helpers used by the members below.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory)
        => CD2D1ResourceCcw.GetFactoryImpl<CD2D1PathGeometry1Ccw>(ref this, factory);

    /// <summary>
    /// Passing ref this lets the generic helper work on this struct in place, with the type
    /// argument naming it, instead of on a copy of the struct.
    /// </summary>
    public HRESULT GetBounds(D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
        => GetBoundsImpl<CD2D1PathGeometry1Ccw>(ref this, worldTransform, bounds);

    public HRESULT GetWidenedBounds(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_RECT_F* bounds)
        => GetWidenedBoundsImpl<CD2D1PathGeometry1Ccw>(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);

    /// <summary>
    /// The private methods ending in 1 add no behaviour; each calls the public method of the same
    /// name with the same arguments, so a change to the public method applies to both entry points.
    /// </summary>
    private HRESULT GetWidenedBounds1(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_RECT_F* bounds)
        => GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);

    public HRESULT StrokeContainsPoint(
        D2D_POINT_2F point,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
        => StrokeContainsPointImpl<CD2D1PathGeometry1Ccw>(ref this, point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);

    private HRESULT StrokeContainsPoint1(
        D2D_POINT_2F point,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
        => StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);

    public HRESULT FillContainsPoint(
        D2D_POINT_2F point,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
        => FillContainsPointImpl<CD2D1PathGeometry1Ccw>(ref this, point, worldTransform, flatteningTolerance, contains);

    private HRESULT FillContainsPoint1(
        D2D_POINT_2F point,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains)
        => FillContainsPoint(point, worldTransform, flatteningTolerance, contains);

    public HRESULT CompareWithGeometry(
        ID2D1Geometry* inputGeometry,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        D2D1_GEOMETRY_RELATION* relation)
        => CompareWithGeometryImpl<CD2D1PathGeometry1Ccw>(ref this, inputGeometry, inputGeometryTransform, flatteningTolerance, relation);

    private HRESULT CompareWithGeometry1(
        ID2D1Geometry* inputGeometry,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        D2D1_GEOMETRY_RELATION* relation)
        => CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);

    public HRESULT Simplify(
        D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => SimplifyImpl<CD2D1PathGeometry1Ccw>(ref this, simplificationOption, worldTransform, flatteningTolerance, geometrySink);

    private HRESULT Simplify1(
        D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);

    public HRESULT Tessellate(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1TessellationSink* tessellationSink)
        => TessellateImpl<CD2D1PathGeometry1Ccw>(ref this, worldTransform, flatteningTolerance, tessellationSink);

    private HRESULT Tessellate1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1TessellationSink* tessellationSink)
        => Tessellate(worldTransform, flatteningTolerance, tessellationSink);

    public HRESULT CombineWithGeometry(
        ID2D1Geometry* inputGeometry,
        D2D1_COMBINE_MODE combineMode,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => CombineWithGeometryImpl<CD2D1PathGeometry1Ccw>(ref this, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);

    private HRESULT CombineWithGeometry1(
        ID2D1Geometry* inputGeometry,
        D2D1_COMBINE_MODE combineMode,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => CombineWithGeometry(inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);

    public HRESULT Outline(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => OutlineImpl<CD2D1PathGeometry1Ccw>(ref this, worldTransform, flatteningTolerance, geometrySink);

    private HRESULT Outline1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => Outline(worldTransform, flatteningTolerance, geometrySink);

    public HRESULT ComputeArea(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* area)
        => ComputeAreaImpl<CD2D1PathGeometry1Ccw>(ref this, worldTransform, flatteningTolerance, area);

    private HRESULT ComputeArea1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* area)
        => ComputeArea(worldTransform, flatteningTolerance, area);

    public HRESULT ComputeLength(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* length)
        => ComputeLengthImpl<CD2D1PathGeometry1Ccw>(ref this, worldTransform, flatteningTolerance, length);

    private HRESULT ComputeLength1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* length)
        => ComputeLength(worldTransform, flatteningTolerance, length);

    public HRESULT ComputePointAtLength(
        float length,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_POINT_2F* point,
        D2D_POINT_2F* unitTangentVector)
        => ComputePointAtLengthImpl<CD2D1PathGeometry1Ccw>(ref this, length, worldTransform, flatteningTolerance, point, unitTangentVector);

    private HRESULT ComputePointAtLength1(
        float length,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_POINT_2F* point,
        D2D_POINT_2F* unitTangentVector)
        => ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);

    public HRESULT Widen(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => WidenImpl<CD2D1PathGeometry1Ccw>(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);

    private HRESULT Widen1(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink)
        => Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);

    /// <summary>
    /// Hands a new geometry sink from the wrapped object's Open to the native caller. The managed
    /// reference from Open is disposed when this method returns, so the pointer written for the
    /// caller relies on GetIUnknown having taken its own reference.
    /// </summary>
    public HRESULT Open(ID2D1GeometrySink** geometrySink)
    {
        try
        {
            // Clearing the out slot right after the null check means a failure in Open or in the
            // wrap leaves null there rather than whatever the caller had in it.
            Validate.IsNotNull(geometrySink);
            *geometrySink = null;

            using IGeometrySink geometrySink1 = GetObject().Open();
            // ThrowOnError turns a failing HRESULT from the wrap into an exception, so it reaches
            // the same catch as managed errors.
            ComObject.GetIUnknown(geometrySink1, geometrySink).ThrowOnError();

            return S.S_OK;
        }
        catch (Exception ex)
        {
            // The exception is handed to ExceptionTunnel before its HResult is returned, because
            // the COM return value alone carries only the error code.
            ExceptionTunnel.SetException(ex);
            // Every path-specific method ends this way: any exception, including an
            // OverflowException from a checked cast, becomes its HResult as the return value.
            return ex.HResult;
        }
    }

    public HRESULT Stream(ID2D1GeometrySink* geometrySink)
    {
        try
        {
            // The caller supplies the sink; it is wrapped in a managed reference that lives only
            // for the duration of this call and is disposed when the method returns.
            Validate.IsNotNull(geometrySink);
            using IGeometrySink geometrySink1 = ComObjectRef.CreateRef<IGeometrySink>(geometrySink)
                .NotNull();
            // The wrapped object's Stream receives the caller's sink, and S_OK is reported only if
            // it returns without throwing.
            GetObject().Stream(geometrySink1);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetSegmentCount(uint* count)
    {
        try
        {
            // The checked cast throws OverflowException for a count outside the uint range instead
            // of wrapping it; unchecked, a value of -1 would be reported as 4294967295.
            Validate.IsNotNull(count);
            *count = checked((uint)GetObject().SegmentCount);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetFigureCount(uint* count)
    {
        try
        {
            // As in GetSegmentCount, a figure count outside the uint range fails with the overflow
            // HRESULT rather than reporting a wrapped number.
            Validate.IsNotNull(count);
            *count = checked((uint)GetObject().FigureCount);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Unlike the generic queries, this member calls the wrapped path directly and copies the
    /// managed result back through the native struct layout.
    /// </summary>
    public HRESULT ComputePointAndSegmentAtLength(
        float length,
        uint startSegment,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D1_POINT_DESCRIPTION* pointDescription)
    {
        try
        {
            // Only pointDescription is checked here; worldTransform may be null and goes to
            // ToMatrixOrNull as it is.
            Validate.IsNotNull(pointDescription);

            var @this = GetObject();

            // The length is passed through unchanged, with no range check here, so negative or
            // past-the-end lengths are left to the managed implementation.
            float length2 = length;
            // Native segment indices are unsigned; a startSegment above int.MaxValue, such as
            // 3000000000, throws OverflowException and returns that HRESULT rather than becoming a
            // negative index.
            int startSegment2 = checked((int)startSegment);

            // The result is reinterpreted bit for bit with Unsafe.BitCast, which requires both
            // structs to have the same size, so PathPointDescription must keep exactly the field
            // layout of D2D1_POINT_DESCRIPTION for the values to land in the right fields.
            PathPointDescription result = @this.ComputePointAndSegmentAtLength(
                length2,
                startSegment2,
                CD2D1GeometryCcw.ToMatrixOrNull(worldTransform),
                flatteningTolerance);

            *pointDescription = Unsafe.BitCast<PathPointDescription, D2D1_POINT_DESCRIPTION>(result);

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Like the other methods ending in 1, this only forwards its arguments to the public
    /// ComputePointAndSegmentAtLength.
    /// </summary>
    private HRESULT ComputePointAndSegmentAtLength1(
        float length,
        uint startSegment,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D1_POINT_DESCRIPTION* pointDescription)
        => ComputePointAndSegmentAtLength(length, startSegment, worldTransform, flatteningTolerance, pointDescription);
}
