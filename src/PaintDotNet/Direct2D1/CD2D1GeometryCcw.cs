/*
 * Exposes a managed IGeometry to native code as a Direct2D ID2D1Geometry COM object. Native calls
 * enter through the UnmanagedCallersOnly thunks and pass through the private ...1 forwarders to
 * the public interface methods. Those end in static generic ...Impl helpers, which fetch the
 * managed geometry from a pooled GC handle, convert pointers, matrices, points and enums to
 * managed types, call the geometry, and write results back through out pointers. Each Impl catches
 * every exception, stores it with ExceptionTunnel and returns its HResult, so no exception crosses
 * into native code. The public IUnknown methods forward to pUnkOuter, which is the wrapper's own
 * internal IUnknown when no outer object is given; when the internal count reaches zero, the
 * wrapper disposes the object if asked, returns the handle and frees itself.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1Geometry, IGeometry>]
    internal unsafe partial struct CD2D1GeometryCcw
        : ID2D1Geometry.Interface,
        ID2D1Resource.Interface,
        IUnknown.Interface,
        INativeGuid,
        IComCallableWrapper<IGeometry>,
        IComGetObject<IGeometry>
    {
        /// <summary>
        /// Delegates to CD2D1ResourceCcw.GetFactoryImpl with this struct by reference; the method
        /// returns void, so no HRESULT reaches the caller from here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);
        }

        /// <summary>
        /// Each public interface method only forwards this struct by reference to its static
        /// generic Impl, so the logic works for any unmanaged TSelf that can hand back an IGeometry
        /// through IComGetObject.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT GetBounds(D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
        {
            return GetBoundsImpl(ref this, worldTransform, bounds);
        }

        /// <summary>
        /// Writes the bounds of the managed geometry into the caller's D2D rectangle. A null bounds
        /// pointer fails validation and comes back as that exception's HResult. A null transform is
        /// passed on as a null matrix, so the managed geometry decides what "no transform" means.
        /// </summary>
        internal static HRESULT GetBoundsImpl<TSelf>(ref TSelf self, D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(bounds);

                var geometry = self.GetObject();
                // The null test here and the one inside ToMatrixOrNull overlap; either alone maps
                // a missing pointer to a null Matrix3x2Float?.
                var r = geometry.GetBounds(worldTransform is not null ? ToMatrixOrNull(worldTransform) : null);
                *bounds = ToNativeRect(r);
                // default(HRESULT) is zero, which is S_OK.
                return default;
            }
            catch (Exception ex)
            {
                // Stores the exception with ExceptionTunnel, then returns its HResult. The catch
                // keeps any exception from unwinding into the native caller, where the only error
                // channel is the return value.
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT GetWidenedBounds(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_RECT_F* bounds)
        {
            return GetWidenedBoundsImpl(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
        }

        /// <summary>
        /// The ...1 forwarders are what the UnmanagedCallersOnly thunks call; each one just
        /// re-enters the matching public method with the same arguments.
        /// </summary>
        HRESULT GetWidenedBounds1(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_RECT_F* bounds)
        {
            return GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
        }

        /// <summary>
        /// Same shape as GetBoundsImpl, but for the stroked outline. The native stroke style is
        /// wrapped in a managed IStrokeStyle reference, and the using disposes that reference when
        /// the method exits, whether it succeeds or throws.
        /// </summary>
        internal static HRESULT GetWidenedBoundsImpl<TSelf>(
            ref TSelf self,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_RECT_F* bounds)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                // Only bounds is validated; strokeStyle is not checked and goes to CreateRef as
                // received.
                Diagnostics.Validate.IsNotNull(bounds);
                using IStrokeStyle rc_strokeStyle = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);

                var geometry = self.GetObject();
                var r = geometry.GetWidenedBounds(strokeWidth, rc_strokeStyle, worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                *bounds = ToNativeRect(r);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT StrokeContainsPoint(
            D2D_POINT_2F point,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains)
        {
            return StrokeContainsPointImpl(ref this, point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);
        }

        HRESULT StrokeContainsPoint1(
            D2D_POINT_2F point,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains)
        {
            return StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);
        }

        /// <summary>
        /// Tests whether point lies on the stroked outline. The result is a managed bool, which is
        /// converted to a Win32 BOOL for the out pointer.
        /// </summary>
        internal static HRESULT StrokeContainsPointImpl<TSelf>(
            ref TSelf self,
            D2D_POINT_2F point,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(contains);
                using IStrokeStyle rc_strokeStyle = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);

                var geometry = self.GetObject();
                // Unsafe.BitCast copies raw bits and throws if the two types differ in size, so
                // this relies on D2D_POINT_2F and Point2Float sharing one layout.
                var r = geometry.StrokeContainsPoint(Unsafe.BitCast<D2D_POINT_2F, Point2Float>(point), strokeWidth, rc_strokeStyle, worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                *contains = (BOOL)r;
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT FillContainsPoint(D2D_POINT_2F point, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
        {
            return FillContainsPointImpl(ref this, point, worldTransform, flatteningTolerance, contains);
        }

        HRESULT FillContainsPoint1(D2D_POINT_2F point, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
        {
            return FillContainsPoint(point, worldTransform, flatteningTolerance, contains);
        }

        /// <summary>
        /// Like StrokeContainsPointImpl, but tests the filled interior, so there is no stroke width
        /// or stroke style to wrap.
        /// </summary>
        internal static HRESULT FillContainsPointImpl<TSelf>(
            ref TSelf self,
            D2D_POINT_2F point,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            BOOL* contains)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(contains);

                var geometry = self.GetObject();
                var r = geometry.FillContainsPoint(Unsafe.BitCast<D2D_POINT_2F, Point2Float>(point), worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                *contains = (BOOL)r;
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT CompareWithGeometry(ID2D1Geometry* inputGeometry, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, D2D1_GEOMETRY_RELATION* relation)
        {
            return CompareWithGeometryImpl(ref this, inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
        }

        HRESULT CompareWithGeometry1(ID2D1Geometry* inputGeometry, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, D2D1_GEOMETRY_RELATION* relation)
        {
            return CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
        }

        /// <summary>
        /// Compares this geometry with another native geometry, which is wrapped as a managed
        /// IGeometry. The transform pointer is passed with the input geometry.
        /// </summary>
        internal static HRESULT CompareWithGeometryImpl<TSelf>(
            ref TSelf self,
            ID2D1Geometry* inputGeometry,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            D2D1_GEOMETRY_RELATION* relation)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                // Both pointers are checked in one validation chain before any wrapping happens.
                // The .NotNull() on the next line then asserts that the wrapper itself is
                // non-null.
                Diagnostics.Validate
                    .Begin()
                    .IsNotNull(inputGeometry)
                    .IsNotNull(relation)
                    .Check();

                using IGeometry rc_inputGeometry = ComObjectRef.CreateRef<IGeometry>(inputGeometry).NotNull();

                var geometry = self.GetObject();
                // The managed relation is cast straight to D2D1_GEOMETRY_RELATION, so the two
                // enums must share numeric values.
                var r = geometry.CompareWithGeometry(rc_inputGeometry, inputGeometryTransform is not null ? ToMatrixOrNull(inputGeometryTransform) : null, flatteningTolerance);
                *relation = (D2D1_GEOMETRY_RELATION)r;
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT Simplify(
            D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return SimplifyImpl(ref this, simplificationOption, worldTransform, flatteningTolerance, geometrySink);
        }

        HRESULT Simplify1(
            D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);
        }

        /// <summary>
        /// Streams a simplified form of the geometry into the native sink. The HRESULT is the only
        /// direct result; all output goes through the wrapped sink during the managed call.
        /// </summary>
        internal static HRESULT SimplifyImpl<TSelf>(
            ref TSelf self,
            D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(geometrySink);
                using ISimplifiedGeometrySink rc_geometrySink = ComObjectRef.CreateRef<ISimplifiedGeometrySink>(geometrySink).NotNull();

                var geometry = self.GetObject();
                // The option is cast by numeric value to GeometrySimplificationOption, so both
                // enums must keep matching values.
                geometry.Simplify(rc_geometrySink, (GeometrySimplificationOption)simplificationOption, worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT Tessellate(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1TessellationSink* tessellationSink)
        {
            return TessellateImpl(ref this, worldTransform, flatteningTolerance, tessellationSink);
        }

        HRESULT Tessellate1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1TessellationSink* tessellationSink)
        {
            return Tessellate(worldTransform, flatteningTolerance, tessellationSink);
        }

        /// <summary>
        /// Hands the native tessellation sink, wrapped as an ITessellationSink, to the managed
        /// geometry. The managed geometry writes its tessellation into it before this method
        /// returns.
        /// </summary>
        internal static HRESULT TessellateImpl<TSelf>(ref TSelf self, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1TessellationSink* tessellationSink)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(tessellationSink);
                using ITessellationSink rc_tessellationSink = ComObjectRef.CreateRef<ITessellationSink>(tessellationSink).NotNull();

                var geometry = self.GetObject();
                geometry.Tessellate(rc_tessellationSink, worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT CombineWithGeometry(
            ID2D1Geometry* inputGeometry,
            D2D1_COMBINE_MODE combineMode,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return CombineWithGeometryImpl(ref this, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);
        }

        HRESULT CombineWithGeometry1(
            ID2D1Geometry* inputGeometry,
            D2D1_COMBINE_MODE combineMode,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return CombineWithGeometry(inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);
        }

        /// <summary>
        /// Combines this geometry with inputGeometry under combineMode and writes the result into
        /// the sink. Both COM pointers are required. Their wrappers are disposed in reverse order
        /// of declaration when the method exits: the sink first, then the input geometry.
        /// </summary>
        internal static HRESULT CombineWithGeometryImpl<TSelf>(
            ref TSelf self,
            ID2D1Geometry* inputGeometry,
            D2D1_COMBINE_MODE combineMode,
            D2D_MATRIX_3X2_F* inputGeometryTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate
                    .Begin()
                    .IsNotNull(inputGeometry)
                    .IsNotNull(geometrySink)
                    .Check();

                using IGeometry rc_inputGeometry = ComObjectRef.CreateRef<IGeometry>(inputGeometry).NotNull();
                using ISimplifiedGeometrySink rc_geometrySink = ComObjectRef.CreateRef<ISimplifiedGeometrySink>(geometrySink).NotNull();

                var geometry = self.GetObject();
                // The managed call takes the sink first and the other geometry second, which
                // differs from the native parameter order; the combine mode enum is cast by
                // numeric value.
                geometry.CombineWithGeometry(rc_geometrySink, rc_inputGeometry, (GeometryCombineMode)combineMode, inputGeometryTransform is not null ? ToMatrixOrNull(inputGeometryTransform) : null, flatteningTolerance);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT Outline(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return OutlineImpl(ref this, worldTransform, flatteningTolerance, geometrySink);
        }

        HRESULT Outline1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return Outline(worldTransform, flatteningTolerance, geometrySink);
        }

        /// <summary>
        /// Writes the geometry's outline into the wrapped sink, with the same null and transform
        /// handling as SimplifyImpl.
        /// </summary>
        internal static HRESULT OutlineImpl<TSelf>(ref TSelf self, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(geometrySink);
                using ISimplifiedGeometrySink rc_geometrySink = ComObjectRef.CreateRef<ISimplifiedGeometrySink>(geometrySink).NotNull();

                var geometry = self.GetObject();
                geometry.Outline(rc_geometrySink, worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT ComputeArea(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
        {
            return ComputeAreaImpl(ref this, worldTransform, flatteningTolerance, area);
        }

        HRESULT ComputeArea1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
        {
            return ComputeArea(worldTransform, flatteningTolerance, area);
        }

        /// <summary>
        /// Area and length have no result conversion, so the float from the managed call is stored
        /// directly through the validated pointer.
        /// </summary>
        internal static HRESULT ComputeAreaImpl<TSelf>(ref TSelf self, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(area);

                *area = self.GetObject().ComputeArea(worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT ComputeLength(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
        {
            return ComputeLengthImpl(ref this, worldTransform, flatteningTolerance, length);
        }

        HRESULT ComputeLength1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
        {
            return ComputeLength(worldTransform, flatteningTolerance, length);
        }

        internal static HRESULT ComputeLengthImpl<TSelf>(ref TSelf self, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(length);

                *length = self.GetObject().ComputeLength(worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT ComputePointAtLength(
            float length,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_POINT_2F* point,
            D2D_POINT_2F* unitTangentVector)
        {
            return ComputePointAtLengthImpl(ref this, length, worldTransform, flatteningTolerance, point, unitTangentVector);
        }

        HRESULT ComputePointAtLength1(
            float length,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_POINT_2F* point,
            D2D_POINT_2F* unitTangentVector)
        {
            return ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);
        }

        /// <summary>
        /// Unlike the other Impl methods, this one has no validation: both point and
        /// unitTangentVector are optional, and each is written only when it is non-null. The
        /// geometry is evaluated even when both are null, so an exception from it is still reported
        /// through the HRESULT.
        /// </summary>
        internal static HRESULT ComputePointAtLengthImpl<TSelf>(
            ref TSelf self,
            float length,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            D2D_POINT_2F* point,
            D2D_POINT_2F* unitTangentVector)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                var r = self.GetObject().ComputePointAtLength(length, worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance, out var emittedUnitTangentVector);
                if (point is not null)
                {
                    *point = Unsafe.BitCast<Point2Float, D2D_POINT_2F>(r);
                }

                if (unitTangentVector is not null)
                {
                    *unitTangentVector = Unsafe.BitCast<Vector2Float, D2D_POINT_2F>(emittedUnitTangentVector);
                }

                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT Widen(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return WidenImpl(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
        }

        HRESULT Widen1(
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
        }

        /// <summary>
        /// Requires a sink but not a stroke style. When the method exits, the stroke style wrapper
        /// is disposed first, then the sink wrapper.
        /// </summary>
        internal static HRESULT WidenImpl<TSelf>(
            ref TSelf self,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            D2D_MATRIX_3X2_F* worldTransform,
            float flatteningTolerance,
            ID2D1SimplifiedGeometrySink* geometrySink)
            where TSelf : unmanaged, IComGetObject<IGeometry>
        {
            try
            {
                Diagnostics.Validate.IsNotNull(geometrySink);
                using ISimplifiedGeometrySink rc_geometrySink = ComObjectRef.CreateRef<ISimplifiedGeometrySink>(geometrySink).NotNull();
                using IStrokeStyle rc_strokeStyle = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);

                var geometry = self.GetObject();
                geometry.Widen(rc_geometrySink, strokeWidth, rc_strokeStyle, worldTransform is not null ? ToMatrixOrNull(worldTransform) : null, flatteningTolerance);
                return default;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);

                return ex.HResult;
            }
        }

        /// <summary>
        /// Built once for the type and shared by every instance; Initialize copies this pointer
        /// into each wrapper.
        /// </summary>
        static readonly ID2D1Geometry.Vtbl<CD2D1GeometryCcw>* vtblStatic = CreateVtbl();
        /// <summary>
        /// Second table, for the non-delegating IUnknown that owns the reference count. Its entries
        /// are the Internal* thunks, which expect the address of the vtblInternalIUnknown field.
        /// </summary>
        static readonly IUnknown.Vtbl<CD2D1GeometryCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

        /// <summary>
        /// Per-instance state. vtbl comes first in this block because COM reads the vtable from the
        /// start of the interface pointer. The thunks receive the struct pointer itself as pThis.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct GeneratedFields
        {
            public ID2D1Geometry.Vtbl<CD2D1GeometryCcw>* vtbl;
            /// <summary>
            /// The address of this field serves as the wrapper's internal IUnknown pointer, and
            /// GetThisFromInternalIUnknownThis maps it back to the struct.
            /// </summary>
            public IUnknown.Vtbl<CD2D1GeometryCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Target of QueryInterface, AddRef and Release. It is either the aggregating outer
            /// object or this wrapper's own internal IUnknown, and is non-null from Initialize
            /// until FinalRelease clears it.
            /// </summary>
            public IUnknown* pUnkOuter;
            /// <summary>
            /// Handle to the managed geometry that GetObject reads; it is rented in Initialize and
            /// returned to the pool in FinalRelease.
            /// </summary>
            public Runtime.GCHandleT<IGeometry> objectHandle;
            /// <summary>
            /// Decides whether FinalRelease disposes the managed geometry or leaves it to its other
            /// owners.
            /// </summary>
            public bool disposeObject;
            /// <summary>
            /// Count for the internal IUnknown only. It starts at 0 and is changed only with
            /// Interlocked.
            /// </summary>
            public int refCount;
        };

        static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1GeometryCcw>();

        /// <summary>
        /// An empty managed rectangle becomes the inverted infinite rectangle: left and top
        /// positive infinity, right and bottom negative infinity. No point lies inside it, and a
        /// min/max union with it leaves the other rectangle unchanged. Non-empty rectangles go
        /// through the library cast operator.
        /// </summary>
        internal static D2D_RECT_F ToNativeRect(RectFloat rect)
        {
            D2D_RECT_F result;
            if (rect.IsEmpty)
            {
                result.left = float.PositiveInfinity;
                result.top = float.PositiveInfinity;
                result.right = float.NegativeInfinity;
                result.bottom = float.NegativeInfinity;
            }
            else
            {
                result = (D2D_RECT_F)CastOperators.__cast(in rect);
            }

            return result;
        }

        /// <summary>
        /// Returns null for a null pointer; otherwise it copies the six matrix floats by
        /// reinterpreting them as Matrix3x2Float, which must have the same size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static Matrix3x2Float? ToMatrixOrNull(D2D_MATRIX_3X2_F* transform)
        {
            return transform is null
                ? null
                : Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(*transform);
        }

        /// <summary>
        /// As a module initializer, this runs when the module loads, so the CCW factory for
        /// IGeometry is registered before code in the module can request a wrapper. ID2D1Geometry
        /// is the primary IID, and ID2D1Resource is passed as an additional one, matching the base
        /// interface this struct also implements.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            Guid iid_d2D1Geometry = TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Geometry>();
            Guid iid_d2D1Resource = TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Resource>();
            ComObject.RegisterCcwFactory<CD2D1GeometryCcw, IGeometry>(iid_d2D1Geometry, [iid_d2D1Resource]);
        }

        /// <summary>
        /// These thunks are the native entry points: each receives the interface pointer as pThis,
        /// calls the instance method on it, and casts the HRESULT to int. An exception escaping an
        /// UnmanagedCallersOnly method ends the process, which is why each Impl behind the geometry
        /// thunks catches everything.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int QueryInterface(CD2D1GeometryCcw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static uint AddRef(CD2D1GeometryCcw* pThis) => pThis->AddRef();

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static uint Release(CD2D1GeometryCcw* pThis) => pThis->Release();

        /// <summary>
        /// The native GetFactory returns void, so this thunk returns nothing either.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static void GetFactory(CD2D1GeometryCcw* pThis, ID2D1Factory** arg1) => pThis->GetFactory(arg1);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int GetBounds(CD2D1GeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, D2D_RECT_F* arg2) => (int)pThis->GetBounds(arg1, arg2);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int GetWidenedBounds1(CD2D1GeometryCcw* pThis, float arg1, ID2D1StrokeStyle* arg2, D2D_MATRIX_3X2_F* arg3, float arg4, D2D_RECT_F* arg5) => (int)pThis->GetWidenedBounds1(arg1, arg2, arg3, arg4, arg5);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int StrokeContainsPoint1(CD2D1GeometryCcw* pThis, D2D_POINT_2F arg1, float arg2, ID2D1StrokeStyle* arg3, D2D_MATRIX_3X2_F* arg4, float arg5, BOOL* arg6) => (int)pThis->StrokeContainsPoint1(arg1, arg2, arg3, arg4, arg5, arg6);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int FillContainsPoint1(CD2D1GeometryCcw* pThis, D2D_POINT_2F arg1, D2D_MATRIX_3X2_F* arg2, float arg3, BOOL* arg4) => (int)pThis->FillContainsPoint1(arg1, arg2, arg3, arg4);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int CompareWithGeometry1(CD2D1GeometryCcw* pThis, ID2D1Geometry* arg1, D2D_MATRIX_3X2_F* arg2, float arg3, D2D1_GEOMETRY_RELATION* arg4) => (int)pThis->CompareWithGeometry1(arg1, arg2, arg3, arg4);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int Simplify1(CD2D1GeometryCcw* pThis, D2D1_GEOMETRY_SIMPLIFICATION_OPTION arg1, D2D_MATRIX_3X2_F* arg2, float arg3, ID2D1SimplifiedGeometrySink* arg4) => (int)pThis->Simplify1(arg1, arg2, arg3, arg4);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int Tessellate1(CD2D1GeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, ID2D1TessellationSink* arg3) => (int)pThis->Tessellate1(arg1, arg2, arg3);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int CombineWithGeometry1(CD2D1GeometryCcw* pThis, ID2D1Geometry* arg1, D2D1_COMBINE_MODE arg2, D2D_MATRIX_3X2_F* arg3, float arg4, ID2D1SimplifiedGeometrySink* arg5) => (int)pThis->CombineWithGeometry1(arg1, arg2, arg3, arg4, arg5);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int Outline1(CD2D1GeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, ID2D1SimplifiedGeometrySink* arg3) => (int)pThis->Outline1(arg1, arg2, arg3);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int ComputeArea1(CD2D1GeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, float* arg3) => (int)pThis->ComputeArea1(arg1, arg2, arg3);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int ComputeLength1(CD2D1GeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, float* arg3) => (int)pThis->ComputeLength1(arg1, arg2, arg3);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int ComputePointAtLength1(CD2D1GeometryCcw* pThis, float arg1, D2D_MATRIX_3X2_F* arg2, float arg3, D2D_POINT_2F* arg4, D2D_POINT_2F* arg5) => (int)pThis->ComputePointAtLength1(arg1, arg2, arg3, arg4, arg5);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int Widen1(CD2D1GeometryCcw* pThis, float arg1, ID2D1StrokeStyle* arg2, D2D_MATRIX_3X2_F* arg3, float arg4, ID2D1SimplifiedGeometrySink* arg5) => (int)pThis->Widen1(arg1, arg2, arg3, arg4, arg5);

        /// <summary>
        /// The three Internal* thunks receive the address of vtblInternalIUnknown, not of the
        /// struct, so they first shift the pointer back to the struct start before calling the
        /// instance method.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static int InternalQueryInterface(CD2D1GeometryCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) => (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static uint InternalAddRef(CD2D1GeometryCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        static uint InternalRelease(CD2D1GeometryCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

        /// <summary>
        /// Computed once when the type is initialized and reused by every pointer conversion.
        /// </summary>
        static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        [SkipLocalsInit]
        private static long GetOffsetOfVtblInternalIUnknown()
        {
            // The local is never read, only used for field addresses, so SkipInit avoids zeroing
            // it.
            Unsafe.SkipInit(out CD2D1GeometryCcw ccw);
            // The difference between the two addresses is the byte offset of vtblInternalIUnknown
            // within the struct. It is computed here rather than hard-coded, so it follows the
            // actual layout and pointer size.
            long result = (nint)(&ccw.generatedFields.vtblInternalIUnknown) - (nint)(&ccw);
            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static CD2D1GeometryCcw* GetThisFromInternalIUnknownThis(CD2D1GeometryCcw* pInternalIUnknownThis)
        {
            // For example, with an offset of 8, an internal IUnknown pointer p becomes p minus 8,
            // the struct's own address, on which the Internal* methods then run.
            CD2D1GeometryCcw* result = (CD2D1GeometryCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
            return result;
        }

        /// <summary>
        /// Sets up a wrapper in place before it is handed out. The count starts at 0, so the first
        /// AddRef brings it to 1. If renting the handle throws, the exception is tunneled and its
        /// HResult returned; by then every field except objectHandle has already been set.
        /// </summary>
        public HRESULT Initialize(IUnknown* pUnkOuter, IGeometry @object, bool disposeObject)
        {
            generatedFields.vtbl = vtblStatic;
            generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            generatedFields.pUnkOuter = pUnkOuter;
            generatedFields.refCount = 0;
            generatedFields.disposeObject = disposeObject;

            if (pUnkOuter is null)
            {
                // Without an outer object, the wrapper aggregates to itself, so its public
                // IUnknown calls land in the Internal* methods through the pointer from
                // GetInternalIUnknown.
                generatedFields.pUnkOuter = GetInternalIUnknown();
            }

            try
            {
                generatedFields.objectHandle = Runtime.GCHandlePool.Shared.Rent(@object);
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        /// <summary>
        /// Called from InternalRelease when the count reaches 0. The managed object is fetched and
        /// disposed while the handle is still valid; then the handle goes back to the pool, and
        /// only then is the wrapper's memory freed. This struct must not be touched after
        /// FreeComObject.
        /// </summary>
        void FinalRelease()
        {
            try
            {
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }

            if (generatedFields.disposeObject)
            {
                try
                {
                    // A failure in Dispose is escalated to FailFastException because Release has
                    // no HRESULT path to report it. The null-conditional call skips Dispose when
                    // the handle's target is null.
                    GetObject()?.Dispose();
                }
                catch (Exception ex)
                {
                    throw new FailFastException(ex);
                }
            }

            // Returned before FreeComObject, because the handle field lives inside the memory
            // about to be freed.
            Runtime.GCHandlePool.Shared.Return(ref generatedFields.objectHandle);
            generatedFields.pUnkOuter = null;
            ComObject.FreeComObject(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        CD2D1GeometryCcw* GetThis() => (CD2D1GeometryCcw*)Unsafe.AsPointer(ref this);

        /// <summary>
        /// Read by every Impl through IComGetObject; only meaningful between Initialize and
        /// FinalRelease.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometry GetObject() => generatedFields.objectHandle.Target;

        GeneratedFields generatedFields;

        /// <summary>
        /// Delegating IUnknown: all three calls go to pUnkOuter. When aggregated, the outer object
        /// owns identity and lifetime; otherwise the calls loop back to the internal methods below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint AddRef() => generatedFields.pUnkOuter->AddRef();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint Release() => generatedFields.pUnkOuter->Release();

        /// <summary>
        /// Interlocked keeps concurrent AddRef and Release calls from losing counts; the uint cast
        /// matches COM's return type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef() => (uint)Interlocked.Increment(ref generatedFields.refCount);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            // For example, with two references, the first Release returns 1 and nothing else
            // happens; the next returns 0, and FinalRelease runs on this thread before 0 is
            // returned.
            int refCount = Interlocked.Decrement(ref generatedFields.refCount);
            if (refCount == 0)
            {
                FinalRelease();
            }
            return (uint)refCount;
        }
    }
}
