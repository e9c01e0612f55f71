/*
 * Wraps a native Direct2D path geometry and forwards segment and figure counts, sink creation,
 * streaming and point-at-length queries to it. Every member first takes a SelfHandle, which checks
 * the wrapper is not disposed and keeps it reachable until the native call ends. Native failures
 * are turned into exceptions through ThrowOnError.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1PathGeometry1>]
internal unsafe class D2D1PathGeometry1(ID2D1PathGeometry1* pObject)
    : D2D1Geometry((PID2D1PathGeometry1)pObject), IPathGeometry
{
    public int SegmentCount
    {
        get
        {
            using var basePathHandle = this.AcquireSelfHandle();
            uint segmentCount;
            basePathHandle.pD2D1PathGeometry1->GetSegmentCount(&segmentCount)
                .ThrowOnError();

            // The native count is unsigned and is cast to int without a range check.
            return (int)segmentCount;
        }
    }

    public int FigureCount
    {
        get
        {
            using var basePathHandle = this.AcquireSelfHandle();
            uint figureCount;
            basePathHandle.pD2D1PathGeometry1->GetFigureCount(&figureCount)
                .ThrowOnError();

            return (int)figureCount;
        }
    }

    public IGeometrySink Open()
    {
        using var basePathHandle = this.AcquireSelfHandle();
        using var spGeometrySink = new ComPtr<ID2D1GeometrySink>();
        // The new sink comes back in spGeometrySink, and CreateRef wraps it before that ComPtr is
        // disposed.
        basePathHandle.pD2D1PathGeometry1->Open(spGeometrySink.GetAddressOf())
            .ThrowOnError();

        return ComObjectRef.CreateRef<IGeometrySink>(spGeometrySink)
            .NotNull();
    }

    public void Stream(IGeometrySink geometrySink)
    {
        using var basePathHandle = this.AcquireSelfHandle();
        using var spGeometrySink = new ComPtr<ID2D1GeometrySink>();
        // The managed sink must expose a native ID2D1GeometrySink, since Direct2D writes the path
        // into that pointer.
        geometrySink.GetIUnknown(spGeometrySink.GetAddressOf())
            .ThrowOnError();

        using ExceptionTunnel tunnel = new();

        // The tunnel is created before the native call and is handed to ThrowOnError when checking
        // its result.
        basePathHandle.pD2D1PathGeometry1->Stream(
            spGeometrySink.Get())
            .ThrowOnError(tunnel);
    }

    public PathPointDescription ComputePointAndSegmentAtLength(
        float length,
        int startSegment,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        using var basePathHandle = this.AcquireSelfHandle();

        D2D1_POINT_DESCRIPTION pointDescription;

        // A null worldTransform gives a null reference, so pWorld is null and no transform is
        // applied.
        fixed (Matrix3x2Float* pWorld = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
        {
            // When flatteningTolerance is null, 0.25 is passed.
            basePathHandle.pD2D1PathGeometry1->ComputePointAndSegmentAtLength(
                length,
                (uint)startSegment,
                (D2D_MATRIX_3X2_F*)pWorld,
                flatteningTolerance ?? 0.25f,
                &pointDescription)
                .ThrowOnError();
        }

        // The two structs must have the same layout for this reinterpretation.
        return Unsafe.BitCast<D2D1_POINT_DESCRIPTION, PathPointDescription>(pointDescription);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1PathGeometry1 self;

        /// <summary>
        /// No reference is added, so the pointer is valid only while the handle lives.
        /// </summary>
        public ID2D1PathGeometry1* pD2D1PathGeometry1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1PathGeometry1*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1PathGeometry1 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // This keeps the wrapper from being collected while its raw pointer is still in use.
            GC.KeepAlive(this.self);
        }
    }
}
