/*
 * Exposes a managed IRoundedRectangleGeometry to native Direct2D code as a COM-callable
 * ID2D1RoundedRectangleGeometry. Nearly every geometry method forwards to a shared static helper
 * in CD2D1GeometryCcw, and GetFactory forwards to CD2D1ResourceCcw, passing `ref this` so the
 * helper works on this wrapper in place. The private methods with a "1" suffix add no logic and
 * only call the matching public method. GetRoundedRect is the only member written out here; it
 * copies the wrapped object's rectangle into the caller's buffer. Register runs at module load and
 * registers the wrapper's factory under its own interface ID and two base interface IDs.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;

using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1RoundedRectangleGeometry, IRoundedRectangleGeometry>]
    internal unsafe partial struct CD2D1RoundedRectangleGeometryCcw
        : ID2D1RoundedRectangleGeometry.Interface
    {
        /// <summary>
        /// Returns void, so any failure inside the resource helper cannot come back as an HRESULT.
        /// </summary>
        public void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);

        /// <summary>
        /// `ref this` passes the struct by reference, so the helper sees this wrapper itself rather
        /// than a copy of it.
        /// </summary>
        public HRESULT GetBounds(D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
            => CD2D1GeometryCcw.GetBoundsImpl(ref this, worldTransform, bounds);

        /// <summary>
        /// Bounds of the geometry once stroked with the given width and style. All parameters pass
        /// through unchanged, so any validation is done by the shared helper.
        /// </summary>
        public HRESULT GetWidenedBounds(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_RECT_F* bounds
        ) => CD2D1GeometryCcw.GetWidenedBoundsImpl(
            ref this,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            bounds
        );

        /// <summary>
        /// Only a forwarder. A change in behavior belongs in the public method or in
        /// CD2D1GeometryCcw, and the other "1" methods below follow the same pattern.
        /// </summary>
        private HRESULT GetWidenedBounds1(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_RECT_F* bounds
        ) => GetWidenedBounds(
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            bounds
            );

        /// <summary>
        /// Hit-tests the stroked outline rather than the filled interior, and writes the answer
        /// through `contains`.
        /// </summary>
        public HRESULT StrokeContainsPoint(
            D2D_POINT_2F point,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains
        ) => CD2D1GeometryCcw.StrokeContainsPointImpl(
            ref this,
            point,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            contains
        );

        private HRESULT StrokeContainsPoint1(
            D2D_POINT_2F point,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains
        ) => StrokeContainsPoint(
            point,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            contains
            );

        /// <summary>
        /// Hit-tests the filled interior. Compared with StrokeContainsPoint there is no stroke
        /// width or style, only the transform and tolerance.
        /// </summary>
        public HRESULT FillContainsPoint(
            D2D_POINT_2F point,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains
        ) => CD2D1GeometryCcw.FillContainsPointImpl(
            ref this,
            point,
            worldTransform,
            flatteningTolerance,
            contains
        );

        private HRESULT FillContainsPoint1(
            D2D_POINT_2F point,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains
        ) => FillContainsPoint(point, worldTransform, flatteningTolerance, contains);

        /// <summary>
        /// Writes the relation between the two shapes through `relation`. Only the input geometry
        /// gets a transform here; this geometry is used as it is.
        /// </summary>
        public HRESULT CompareWithGeometry(
            ID2D1Geometry* inputGeometry,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            D2D1_GEOMETRY_RELATION* relation
        ) => CD2D1GeometryCcw.CompareWithGeometryImpl(
            ref this,
            inputGeometry,
            inputGeometryTransform,
            flatteningTolerance,
            relation
        );

        private HRESULT CompareWithGeometry1(
            ID2D1Geometry* inputGeometry,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            D2D1_GEOMETRY_RELATION* relation
        ) => CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);

        /// <summary>
        /// Emits a simplified form of the geometry into the caller's sink, as chosen by
        /// simplificationOption.
        /// </summary>
        public HRESULT Simplify(
            D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => CD2D1GeometryCcw.SimplifyImpl(
            ref this,
            simplificationOption,
            worldTransform,
            flatteningTolerance,
            geometrySink
        );

        private HRESULT Simplify1(
            D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);

        /// <summary>
        /// Emits triangles covering the geometry into the caller's tessellation sink.
        /// </summary>
        public HRESULT Tessellate(
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1TessellationSink* tessellationSink
        ) => CD2D1GeometryCcw.TessellateImpl(ref this, worldTransform, flatteningTolerance, tessellationSink);

        private HRESULT Tessellate1(
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1TessellationSink* tessellationSink
        ) => Tessellate(worldTransform, flatteningTolerance, tessellationSink);

        /// <summary>
        /// Writes the result of combining this geometry with inputGeometry, using combineMode, into
        /// the sink. Only the input geometry is transformed.
        /// </summary>
        public HRESULT CombineWithGeometry(
            ID2D1Geometry* inputGeometry,
            D2D1_COMBINE_MODE combineMode,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => CD2D1GeometryCcw.CombineWithGeometryImpl(
            ref this,
            inputGeometry,
            combineMode,
            inputGeometryTransform,
            flatteningTolerance,
            geometrySink
        );

        private HRESULT CombineWithGeometry1(
            ID2D1Geometry* inputGeometry,
            D2D1_COMBINE_MODE combineMode,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => CombineWithGeometry(inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);

        /// <summary>
        /// Emits the geometry's outline into the simplified sink.
        /// </summary>
        public HRESULT Outline(
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => CD2D1GeometryCcw.OutlineImpl(ref this, worldTransform, flatteningTolerance, geometrySink);

        private HRESULT Outline1(
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => Outline(worldTransform, flatteningTolerance, geometrySink);

        /// <summary>
        /// The area goes out through the `area` pointer and the HRESULT reports success.
        /// </summary>
        public HRESULT ComputeArea(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
            => CD2D1GeometryCcw.ComputeAreaImpl(ref this, worldTransform, flatteningTolerance, area);

        private HRESULT ComputeArea1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
            => ComputeArea(worldTransform, flatteningTolerance, area);

        /// <summary>
        /// Same shape as ComputeArea, but reports the outline's length.
        /// </summary>
        public HRESULT ComputeLength(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
            => CD2D1GeometryCcw.ComputeLengthImpl(ref this, worldTransform, flatteningTolerance, length);

        private HRESULT ComputeLength1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
            => ComputeLength(worldTransform, flatteningTolerance, length);

        /// <summary>
        /// Gives both the point found at `length` along the outline and the unit tangent there,
        /// through two separate output pointers.
        /// </summary>
        public HRESULT ComputePointAtLength(
            float length,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_POINT_2F* point,
            D2D_POINT_2F* unitTangentVector
        ) => CD2D1GeometryCcw.ComputePointAtLengthImpl(
            ref this,
            length,
            worldTransform,
            flatteningTolerance,
            point,
            unitTangentVector
            );

        private HRESULT ComputePointAtLength1(
            float length,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_POINT_2F* point,
            D2D_POINT_2F* unitTangentVector
        ) => ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);

        /// <summary>
        /// Writes the stroked shape, as given by strokeWidth and strokeStyle, into the sink as a
        /// new geometry.
        /// </summary>
        public HRESULT Widen(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => CD2D1GeometryCcw.WidenImpl(
            ref this,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance,
            geometrySink
        );

        private HRESULT Widen1(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink
        ) => Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);

        /// <summary>
        /// The native signature returns void, so failures cannot be reported as an HRESULT. Instead
        /// every exception, including a null output pointer, is caught and handed to
        /// ExceptionTunnel.
        /// </summary>
        public void GetRoundedRect(D2D1_ROUNDED_RECT* roundedRect)
        {
            try
            {
                // This check throws before the pointer is dereferenced, so a null buffer never
                // gets written. The next line reads RoundedRect from the wrapped managed object
                // and converts it with CastOperators.__cast into the native D2D1_ROUNDED_RECT
                // layout.
                Validate.IsNotNull(roundedRect, nameof(roundedRect));
                *roundedRect = (D2D1_ROUNDED_RECT)CastOperators.__cast(GetObject().RoundedRect);
            }
            catch (Exception ex)
            {
                // An exception is not allowed to leave through the native caller. It is stored
                // here, and the native caller itself receives no failure code.
                ExceptionTunnel.SetException(ex);
            }
        }

        /// <summary>
        /// A module initializer runs when the module is loaded, before other code in it can run.
        /// This makes the factory registration happen before any wrapper of this type could be
        /// requested through ComObject.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            // The primary interface ID that the factory is keyed on.
            Guid iid = __uuidof<ID2D1RoundedRectangleGeometry>();
            // Base interface IDs from the interface chain, registered alongside the primary one. A
            // stack-allocated span avoids a heap array for this one-time call.
            ReadOnlySpan<Guid> iidExtras = stackalloc Guid[] { __uuidof<ID2D1Geometry>(), __uuidof<ID2D1Resource>() };

            ComObject.RegisterCcwFactory<CD2D1RoundedRectangleGeometryCcw, IRoundedRectangleGeometry>(
                iid,
                iidExtras
            );
        }
    }
}
