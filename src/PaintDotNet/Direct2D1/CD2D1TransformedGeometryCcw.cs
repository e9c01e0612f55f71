/*
 * Exposes a managed ITransformedGeometry object to native Direct2D callers through the
 * ID2D1TransformedGeometry COM interface. Most geometry queries forward to shared helpers on
 * CD2D1GeometryCcw, and GetFactory forwards to CD2D1ResourceCcw, passing this struct by reference
 * so the helpers can reach the wrapped object. The two methods specific to transformed geometry
 * read SourceGeometry and Transform from GetObject() and write them through caller-supplied
 * pointers. They catch every exception and hand it to ExceptionTunnel rather than letting it reach
 * native code. A module initializer registers the wrapper factory with ComObject for this
 * interface ID and for the geometry and resource IDs.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1_GEOMETRY_SIMPLIFICATION_OPTION;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1TransformedGeometry, ITransformedGeometry>]
internal partial struct CD2D1TransformedGeometryCcw
    : ID2D1TransformedGeometry.Interface,
      IComCallableWrapper<ITransformedGeometry>
{
    /// <summary>
    /// Returns void, so failures cannot be reported as an HRESULT here; the resource helper is
    /// shared with other resource wrappers and receives this struct by reference.
    /// </summary>
    public unsafe void GetFactory(ID2D1Factory** factory) =>
        CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);

    /// <summary>
    /// The geometry helpers take `ref this` rather than a copy so they operate on this wrapper
    /// instance and its wrapped object.
    /// </summary>
    public unsafe HRESULT GetBounds(D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds) =>
        CD2D1GeometryCcw.GetBoundsImpl(ref this, worldTransform, bounds);

    public unsafe HRESULT GetWidenedBounds(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_RECT_F* bounds) =>
            CD2D1GeometryCcw.GetWidenedBoundsImpl(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);

    /// <summary>
    /// Calls the public GetWidenedBounds with identical arguments, so both entry points share one
    /// forwarding path. Every private method ending in 1 below follows the same pattern.
    /// </summary>
    private unsafe HRESULT GetWidenedBounds1(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_RECT_F* bounds) =>
            GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);

    /// <summary>
    /// Hit-tests the stroke outline, using the given width, style and world transform, rather than
    /// the filled interior.
    /// </summary>
    public unsafe HRESULT StrokeContainsPoint(
        D2D_POINT_2F point,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains) =>
            CD2D1GeometryCcw.StrokeContainsPointImpl(ref this, point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);

    private unsafe HRESULT StrokeContainsPoint1(
        D2D_POINT_2F point,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains) =>
            StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);

    /// <summary>
    /// Hit-tests the filled interior instead; no stroke parameters are involved.
    /// </summary>
    public unsafe HRESULT FillContainsPoint(
        D2D_POINT_2F point,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains) =>
            CD2D1GeometryCcw.FillContainsPointImpl(ref this, point, worldTransform, flatteningTolerance, contains);

    private unsafe HRESULT FillContainsPoint1(
        D2D_POINT_2F point,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        BOOL* contains) =>
            FillContainsPoint(point, worldTransform, flatteningTolerance, contains);

    /// <summary>
    /// The transform applies to inputGeometry, not to this geometry, before the relation is
    /// computed.
    /// </summary>
    public unsafe HRESULT CompareWithGeometry(
        ID2D1Geometry* inputGeometry,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        D2D1_GEOMETRY_RELATION* relation) =>
            CD2D1GeometryCcw.CompareWithGeometryImpl(ref this, inputGeometry, inputGeometryTransform, flatteningTolerance, relation);

    private unsafe HRESULT CompareWithGeometry1(
        ID2D1Geometry* inputGeometry,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        D2D1_GEOMETRY_RELATION* relation) =>
            CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);

    /// <summary>
    /// Results are streamed into the caller's sink rather than returned, as with Tessellate,
    /// CombineWithGeometry, Outline and Widen.
    /// </summary>
    public unsafe HRESULT Simplify(
        D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            CD2D1GeometryCcw.SimplifyImpl(ref this, simplificationOption, worldTransform, flatteningTolerance, geometrySink);

    private unsafe HRESULT Simplify1(
        D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);

    /// <summary>
    /// Forwards to the shared helper with the same transform and tolerance.
    /// </summary>
    public unsafe HRESULT Tessellate(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1TessellationSink* tessellationSink) =>
            CD2D1GeometryCcw.TessellateImpl(ref this, worldTransform, flatteningTolerance, tessellationSink);

    private unsafe HRESULT Tessellate1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1TessellationSink* tessellationSink) =>
            Tessellate(worldTransform, flatteningTolerance, tessellationSink);

    /// <summary>
    /// combineMode selects the boolean operation; the combined result is written to geometrySink.
    /// </summary>
    public unsafe HRESULT CombineWithGeometry(
        ID2D1Geometry* inputGeometry,
        D2D1_COMBINE_MODE combineMode,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            CD2D1GeometryCcw.CombineWithGeometryImpl(ref this, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);

    private unsafe HRESULT CombineWithGeometry1(
        ID2D1Geometry* inputGeometry,
        D2D1_COMBINE_MODE combineMode,
        D2D_MATRIX_3X2_F* inputGeometryTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            CombineWithGeometry(inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);

    /// <summary>
    /// Forwards to the shared outline helper, which writes its output to the sink.
    /// </summary>
    public unsafe HRESULT Outline(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            CD2D1GeometryCcw.OutlineImpl(ref this, worldTransform, flatteningTolerance, geometrySink);

    private unsafe HRESULT Outline1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            Outline(worldTransform, flatteningTolerance, geometrySink);

    /// <summary>
    /// The area is written through the area pointer, and the HRESULT reports success or failure.
    /// </summary>
    public unsafe HRESULT ComputeArea(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* area) =>
            CD2D1GeometryCcw.ComputeAreaImpl(ref this, worldTransform, flatteningTolerance, area);

    private unsafe HRESULT ComputeArea1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* area) =>
            ComputeArea(worldTransform, flatteningTolerance, area);

    /// <summary>
    /// Same shape as ComputeArea, writing the length through its pointer.
    /// </summary>
    public unsafe HRESULT ComputeLength(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* length) =>
            CD2D1GeometryCcw.ComputeLengthImpl(ref this, worldTransform, flatteningTolerance, length);

    private unsafe HRESULT ComputeLength1(
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        float* length) =>
            ComputeLength(worldTransform, flatteningTolerance, length);

    /// <summary>
    /// Writes both the point and its unit tangent at the given distance along the geometry.
    /// </summary>
    public unsafe HRESULT ComputePointAtLength(
        float length,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_POINT_2F* point,
        D2D_POINT_2F* unitTangentVector) =>
            CD2D1GeometryCcw.ComputePointAtLengthImpl(ref this, length, worldTransform, flatteningTolerance, point, unitTangentVector);

    private unsafe HRESULT ComputePointAtLength1(
        float length,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        D2D_POINT_2F* point,
        D2D_POINT_2F* unitTangentVector) =>
            ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);

    /// <summary>
    /// Forwards the stroke width, style, transform and tolerance to the shared widening helper.
    /// </summary>
    public unsafe HRESULT Widen(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            CD2D1GeometryCcw.WidenImpl(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);

    private unsafe HRESULT Widen1(
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle,
        D2D_MATRIX_3X2_F* worldTransform,
        float flatteningTolerance,
        ID2D1SimplifiedGeometrySink* geometrySink) =>
            Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);

    /// <summary>
    /// Hands the native caller an interface pointer to the wrapped object's source geometry.
    /// </summary>
    public unsafe void GetSourceGeometry(ID2D1Geometry** sourceGeometry)
    {
        try
        {
            // A null out-pointer throws here, and the catch below tunnels it, so nothing is
            // written.
            Validate.IsNotNull(sourceGeometry);

            *sourceGeometry = default;

            // The slot was cleared just above, so a failure that leaves it untouched leaves null
            // rather than stale memory. ThrowOnError turns a failing HRESULT into an exception.
            HRESULTExtensions.ThrowOnError(
                ComObject.GetIUnknown(GetObject().SourceGeometry, sourceGeometry));
        }
        catch (Exception ex)
        {
            // The native signature returns void, so the exception is stored with ExceptionTunnel
            // instead of propagating across the COM boundary.
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// Copies the wrapped object's transform into caller-owned memory.
    /// </summary>
    public unsafe void GetTransform(D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            // Unsafe.BitCast reinterprets the managed matrix's bits as the native struct with no
            // field-by-field conversion. It requires the two types to have the same size.
            Validate.IsNotNull(transform);
            *transform = Unsafe.BitCast<Matrix3x2Float, D2D_MATRIX_3X2_F>(GetObject().Transform);
        }
        catch (Exception ex)
        {
            // Same tunnelling as GetSourceGeometry, because this method also returns void.
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// Runs when the module loads, before any other code in it, so the factory is registered before
    /// any wrapper is requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // The primary interface ID under which this wrapper is registered.
        Guid iid = __uuidof<ID2D1TransformedGeometry>();
        // These are passed as additional supported IDs alongside the primary one, matching the
        // interfaces ID2D1TransformedGeometry derives from.
        ReadOnlySpan<Guid> otherSupported = [__uuidof<ID2D1Geometry>(), __uuidof<ID2D1Resource>()];

        // Associates this wrapper struct with ITransformedGeometry so that ComObject can build it
        // for managed objects of that type.
        ComObject.RegisterCcwFactory<CD2D1TransformedGeometryCcw, ITransformedGeometry>(iid, otherSupported);
    }
}
