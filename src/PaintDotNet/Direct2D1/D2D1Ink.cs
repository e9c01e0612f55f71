/*
 * Exposes a native Direct2D ink object, a start point followed by a list of Bezier segments,
 * through IDeviceInk. Every member acquires a self handle, calls the matching ID2D1Ink method, and
 * turns failing HRESULTs into exceptions with ThrowOnError. Segment data crosses as spans pinned
 * in place and reinterpreted as D2D1_INK_BEZIER_SEGMENT arrays. Int indices and counts go through
 * checked casts, so negative values throw instead of wrapping. Style and sink arguments are
 * unwrapped to COM pointers that finally blocks release.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using DX = TerraFX.Interop.DirectX;

#pragma warning disable IDE0059 // Unnecessary expression value

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1Ink>]
internal partial class D2D1Ink
    : D2D1Resource,
      IDeviceInk
{
    public unsafe D2D1Ink(ID2D1Ink* pObject)
        : base((ID2D1Resource*)(PID2D1Ink)pObject)
    {
    }

    public unsafe InkPoint StartPoint
    {
        get
        {
            using var self = AcquireSelfHandle();
            var inkPoint = self.pD2D1Ink->GetStartPoint();
            // Safe.As reinterprets the native struct in place, so InkPoint must have the same
            // layout as D2D1_INK_POINT.
            return Safe.As<DX.D2D1_INK_POINT, InkPoint>(ref inkPoint);
        }

        set
        {
            using var self = AcquireSelfHandle();
            // The value parameter is a stack copy, so its address can be taken without pinning.
            self.pD2D1Ink->SetStartPoint((DX.D2D1_INK_POINT*)&value);
        }
    }

    public unsafe int SegmentCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            uint count = self.pD2D1Ink->GetSegmentCount();
            // A native count above int.MaxValue makes the checked cast throw OverflowException
            // instead of returning a negative number.
            return checked((int)count);
        }
    }

    public unsafe void AddSegments(ReadOnlySpan<InkBezierSegment> segments)
    {
        using var self = AcquireSelfHandle();
        // For an empty span the pinnable reference is a null reference, so Direct2D receives a
        // null pointer with a count of 0.
        fixed (InkBezierSegment* pSegments = &segments.GetPinnableReference())
        {
            self.pD2D1Ink->AddSegments(
                (DX.D2D1_INK_BEZIER_SEGMENT*)pSegments,
                checked((uint)segments.Length))
                .ThrowOnError();
        }
    }

    public unsafe RectFloat GetBounds(
        IDeviceInkStyle inkStyle,
        in Rendering.Matrix3x2Float? worldTransform)
    {
        using var self = AcquireSelfHandle();
        {
            ComPtr<ID2D1InkStyle> d2d1InkStyle = default;
            DX.D2D_RECT_F rect;

            try
            {
                ComObject.GetIUnknown(inkStyle, &d2d1InkStyle)
                         .ThrowOnError();
                // DangerousGetValueOrNullReference yields a reference to the matrix inside the
                // nullable, or a null reference when it has no value, so Direct2D gets either a
                // pointer to the transform or a null pointer. Unsafe.AsRef is needed because the
                // parameter arrives by in.
                fixed (Rendering.Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                {
                    self.pD2D1Ink
                        ->GetBounds((ID2D1InkStyle*)d2d1InkStyle, (DX.D2D_MATRIX_3X2_F*)pWorldTransform, &rect)
                        .ThrowOnError();
                }

                return (RectFloat)CastOperators.__cast(in rect);
            }
            finally
            {
                d2d1InkStyle.Dispose();
            }
        }
    }

    public unsafe void GetSegments(int startSegment, Span<InkBezierSegment> segments)
    {
        using var self = AcquireSelfHandle();
        fixed (InkBezierSegment* pSegments = &segments.GetPinnableReference())
        {
            // A negative startSegment throws OverflowException at the checked cast; -1, for
            // example, would otherwise wrap to 4294967295. The span length sets how many segments
            // Direct2D copies into the buffer.
            self.pD2D1Ink
                ->GetSegments(
                    checked((uint)startSegment),
                    (DX.D2D1_INK_BEZIER_SEGMENT*)pSegments,
                    (uint)segments.Length)
                .ThrowOnError();
        }
    }

    /// <summary>
    /// A negative segmentsCount throws OverflowException at the checked cast before Direct2D is
    /// called.
    /// </summary>
    public unsafe void RemoveSegmentsAtEnd(int segmentsCount)
    {
        using var self = AcquireSelfHandle();
        self.pD2D1Ink
            ->RemoveSegmentsAtEnd(
                checked((uint)segmentsCount))
            .ThrowOnError();
    }

    public unsafe void SetSegments(int startSegment, ReadOnlySpan<InkBezierSegment> segments)
    {
        using var self = AcquireSelfHandle();
        fixed (InkBezierSegment* pSegments = &segments.GetPinnableReference())
        {
            self.pD2D1Ink
                ->SetSegments(
                    checked((uint)startSegment),
                    (DX.D2D1_INK_BEZIER_SEGMENT*)pSegments,
                    (uint)segments.Length)
                .ThrowOnError();
        }
    }

    public unsafe void SetSegmentAtEnd(in InkBezierSegment segment)
    {
        using var self = AcquireSelfHandle();
        // segment is a readonly reference that may point into the heap, so it is pinned before its
        // address is passed.
        fixed (InkBezierSegment* pSegment = &segment)
        {
            self.pD2D1Ink
                ->SetSegmentAtEnd(
                    (DX.D2D1_INK_BEZIER_SEGMENT*)pSegment)
                .ThrowOnError();
        }
    }

    public unsafe void StreamAsGeometry(
        ISimplifiedGeometrySink geometrySink,
        IDeviceInkStyle inkStyle,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        using var self = AcquireSelfHandle();
        {
            // Both ComPtrs start as default, so the finally block can dispose them whether or not
            // GetIUnknown filled them.
            ComPtr<ID2D1SimplifiedGeometrySink> geometrySink2 = default;
            ComPtr<ID2D1InkStyle> inkStyle2 = default;

            try
            {
                ComObject.GetIUnknown(geometrySink, &geometrySink2)
                         .ThrowOnError();

                ComObject.GetIUnknown(inkStyle, &inkStyle2)
                         .ThrowOnError();

                fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                {
                    // Direct2D calls back into the geometry sink while StreamAsGeometry runs, so
                    // those calls happen inside this tunnel scope, and the HRESULT is raised
                    // through the tunnel.
                    using (var tunnel = new ExceptionTunnel())
                    {
                        HRESULT hr;
                        // With no tolerance given, the overload without that parameter is called,
                        // so Direct2D picks the tolerance and no fixed number is passed.
                        if (flatteningTolerance is { } ft)
                        {
                            hr = self.pD2D1Ink
                                ->StreamAsGeometry(
                                    (ID2D1InkStyle*)inkStyle2,
                                    (DX.D2D_MATRIX_3X2_F*)pWorldTransform,
                                    ft,
                                    (ID2D1SimplifiedGeometrySink*)geometrySink2);
                        }
                        else
                        {
                            hr = self.pD2D1Ink
                                ->StreamAsGeometry(
                                    (ID2D1InkStyle*)inkStyle2,
                                    (DX.D2D_MATRIX_3X2_F*)pWorldTransform,
                                    (ID2D1SimplifiedGeometrySink*)geometrySink2);
                        }

                        tunnel.ThrowOnError(hr);
                    }
                }
            }
            finally
            {
                inkStyle2.Dispose();
                geometrySink2.Dispose();
            }
        }
    }

    /// <summary>
    /// These explicit members forward to the public methods. The interface signatures add null
    /// defaults for transform and tolerance, so only callers going through IDeviceInk may leave
    /// them out.
    /// </summary>
    void IDeviceInk.SetSegmentAtEnd(in InkBezierSegment segment)
    {
        SetSegmentAtEnd(in segment);
    }

    void IDeviceInk.StreamAsGeometry(
        ISimplifiedGeometrySink geometrySink,
        IDeviceInkStyle inkStyle,
        in Rendering.Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null)
    {
        StreamAsGeometry(
            geometrySink,
            inkStyle,
            in worldTransform,
            flatteningTolerance);
    }

    RectFloat IDeviceInk.GetBounds(
        IDeviceInkStyle inkStyle,
        in Rendering.Matrix3x2Float? worldTransform = null)
    {
        return GetBounds(inkStyle, in worldTransform);
    }
}
