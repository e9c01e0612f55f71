/*
 * Wraps a native Direct2D geometry group pointer as an IGeometry, exposing its fill mode and a
 * cached list of wrapped source geometries. Every member that touches the native object first
 * calls AcquireSelfHandle, which checks the wrapper is not disposed and keeps it reachable until
 * the handle is disposed at the end of the scope. The IGeometry members are explicit
 * implementations that pass their arguments to the class's own members of the same name. The
 * static Create and CreateProxy methods build a wrapper or a proxy. Their Try forms first ask an
 * IUnknown for the group interface and return null when the object does not support it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using ID2D1Geometry = TerraFX.Interop.DirectX.ID2D1Geometry;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GeometryGroup>]
    internal unsafe class D2D1GeometryGroup
        : D2D1Geometry,
          IGeometryGroup
    {
        /// <summary>
        /// Filled on the first read of SourceGeometries, so null means "not yet read" while an
        /// empty array means the group has no sources; the wrappers it holds belong to this object
        /// and are freed in Dispose.
        /// </summary>
        private IGeometry[]? sourceGeometries;

        public D2D1GeometryGroup(ID2D1GeometryGroup* pObject)
            : base((ID2D1Geometry*)pObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The cached wrappers are managed objects, so they are freed only on the explicit
            // disposing path and not during finalization.
            if (disposing)
            {
                DisposableUtil.FreeContents(this.sourceGeometries);
            }

            // The base release runs after the source wrappers are freed, so the group's own native
            // object is the last thing released.
            base.Dispose(disposing);
        }

        public FillMode FillMode
        {
            get
            {
                using var self = this.AcquireSelfHandle();
                // The native fill mode value is cast straight to FillMode, so the two enums must
                // share numeric values.
                return (FillMode)self.pD2D1GeometryGroup->GetFillMode();
            }
        }

        public IReadOnlyList<IGeometry> SourceGeometries
        {
            get
            {
                using var self = this.AcquireSelfHandle();

                // Only the first read queries the native object; later reads return the same
                // cached array.
                if (this.sourceGeometries is null)
                {
                    uint c = self.pD2D1GeometryGroup->GetSourceGeometryCount();

                    // A count of zero takes the shared empty array and skips the native call with
                    // a zero-length buffer.
                    if (c == 0)
                    {
                        this.sourceGeometries = Array.Empty<IGeometry>();
                    }
                    else
                    {
                        // The checked cast throws OverflowException rather than wrapping to a
                        // negative size if the count exceeds int.MaxValue; the array is disposed
                        // when this block ends, releasing the references GetSourceGeometries
                        // writes into it.
                        using var vecspSourceGeometries = new ComPtrArray<ID2D1Geometry>(checked((int)c));
                        self.pD2D1GeometryGroup->GetSourceGeometries(
                            (ID2D1Geometry**)vecspSourceGeometries.GetAddressOfElement(0),
                            c);

                        var pSourceGeometries = new IGeometry[c];

                        for (int i = 0; i < c; ++i)
                        {
                            // CreateRef builds the managed wrapper for each native pointer, and
                            // NotNull throws if no wrapper is produced.
                            pSourceGeometries[i] = ComObjectRef.CreateRef<IGeometry>(vecspSourceGeometries[i])
                                .NotNull("ComObjectRef.CreateRef<IGeometry>(vecspSourceGeometries[i])");
                        }

                        // The field is assigned only after every element is built, so an exception
                        // part-way leaves the cache null and the next read tries again.
                        this.sourceGeometries = pSourceGeometries;
                    }
                }

                return this.sourceGeometries;
            }
        }

        /// <summary>
        /// Callers hold the result in a using declaration so its Dispose runs at the end of the
        /// calling scope.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Being a ref struct, the handle cannot be stored on the heap or outlive the method that
        /// acquired it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1GeometryGroup self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1GeometryGroup self)
            {
                // The disposed check runs before any native pointer can be obtained through this
                // handle.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// GC.KeepAlive keeps the wrapper reachable until this point, so finalization cannot
            /// release the native object while a raw pointer taken from it is still in use.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(this.self);

            /// <summary>
            /// Returns the raw pointer without adding a reference, so it is valid only while this
            /// handle is in scope.
            /// </summary>
            public ID2D1GeometryGroup* pD2D1GeometryGroup
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1GeometryGroup*)this.self.DangerousGetNativeObjectNoAddRef();
            }
        }

        internal static D2D1GeometryGroup Create(ID2D1GeometryGroup* pObject) => new(pObject);

        /// <summary>
        /// QueryInterface adds a reference that the ComPtr releases when the method returns; on
        /// failure the method returns null instead of throwing.
        /// </summary>
        internal static D2D1GeometryGroup? TryCreate(IUnknown* pUnknown)
        {
            using var spGeometryGroup = default(ComPtr<ID2D1GeometryGroup>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GeometryGroup>(), (void**)spGeometryGroup.GetAddressOf()).SUCCEEDED
                ? Create(spGeometryGroup.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1GeometryGroup* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1GeometryGroupProxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        /// <summary>
        /// Same query-then-create pattern as TryCreate, but it builds a proxy around innerRef
        /// instead of a plain wrapper.
        /// </summary>
        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var spGeometryGroup = default(ComPtr<ID2D1GeometryGroup>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GeometryGroup>(), (void**)spGeometryGroup.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spGeometryGroup.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// The IGeometry members below forward to this class's members of the same name, passing
        /// the nullable transforms with in so the caller's value is not copied.
        /// </summary>
        GeometryRelation IGeometry.CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance)
        {
            return this.CompareWithGeometry(
                inputGeometry,
                in inputGeometryTransform,
                flatteningTolerance);
        }

        float IGeometry.ComputeArea(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return this.ComputeArea(
                in worldTransform,
                flatteningTolerance);
        }

        float IGeometry.ComputeLength(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return this.ComputeLength(
                in worldTransform,
                flatteningTolerance);
        }

        Point2Float IGeometry.ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector)
        {
            return this.ComputePointAtLength(
                length,
                in worldTransform,
                flatteningTolerance,
                out unitTangentVector);
        }

        bool IGeometry.FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return this.FillContainsPoint(
                point,
                in worldTransform,
                flatteningTolerance);
        }

        RectFloat IGeometry.GetBounds(
            in Matrix3x2Float? worldTransform)
        {
            return this.GetBounds(
                in worldTransform);
        }

        RectFloat IGeometry.GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return this.GetWidenedBounds(
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        bool IGeometry.StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return this.StrokeContainsPoint(
                point,
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        void IGeometry.CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance)
        {
            this.CombineWithGeometry(
                geometrySink,
                inputGeometry,
                combineMode,
                in inputGeometryTransform,
                flatteningTolerance);
        }

        void IGeometry.Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            this.Outline(
                geometrySink,
                in worldTransform,
                flatteningTolerance);
        }

        void IGeometry.Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            this.Simplify(
                geometrySink,
                simplificationOption,
                in worldTransform,
                flatteningTolerance);
        }

        void IGeometry.Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            this.Tessellate(tessellationSink, in worldTransform, flatteningTolerance);
        }

        void IGeometry.Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            this.Widen(
                geometrySink,
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }
    }
}
