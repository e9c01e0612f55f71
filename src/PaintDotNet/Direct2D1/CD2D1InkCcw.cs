/*
 * Exposes a managed ink object, reached through GetObject, to native code as a Direct2D ID2D1Ink
 * COM interface. Each native entry point is a static UnmanagedCallersOnly thunk that dereferences
 * the wrapper pointer and forwards to an instance method with the same parameters. The instance
 * methods turn native pointers and unsigned counts into spans, checked ints and managed structs,
 * then call the managed object. Any exception goes to ExceptionTunnel. Methods with an HRESULT
 * return report the exception's HResult, and the others return a default value. Point and segment
 * structs are reinterpreted bit for bit instead of being converted field by field.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1Ink, IDeviceInk>]
    internal unsafe partial struct CD2D1InkCcw
        : ID2D1Ink.Interface,
        IComCallableWrapper<IDeviceInk>
    {

        // HRESULT STDMETHODCALLTYPE GetFactory(ID2D1Factory** factory);
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static void GetFactory(CD2D1InkCcw* @this, ID2D1Factory** arg0)
        {
            // Passing ref *@this lets GetFactoryImpl work on the wrapper in place, not on a copy
            // of the struct.
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1InkCcw>(ref *@this, arg0);
        }

        // void STDMETHODCALLTYPE SetStartPoint(const D2D1_INK_POINT* startPoint);
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static void SetStartPoint(CD2D1InkCcw* @this, D2D1_INK_POINT* arg0)
        {
            // The native signature returns void, so the instance method cannot report failure
            // through a return value.
            @this->SetStartPoint(arg0);
        }

        public void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1InkCcw>(ref this, factory);
        }

        public void SetStartPoint(D2D1_INK_POINT* startPoint)
        {
            try
            {
                Validate.IsNotNull(startPoint);

                // BitCast copies the raw bits, so InkPoint and D2D1_INK_POINT must have the same
                // size and a matching field layout. If validation throws, the existing start point
                // stays unchanged.
                GetObject().StartPoint = Unsafe.BitCast<D2D1_INK_POINT, InkPoint>(*startPoint);
            }
            catch (Exception ex)
            {
                // The native caller cannot get a status here, so the exception only reaches
                // ExceptionTunnel.
                ExceptionTunnel.SetException(ex);
            }
        }

        // D2D1_INK_POINT STDMETHODCALLTYPE GetStartPoint();

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static D2D1_INK_POINT GetStartPoint(CD2D1InkCcw* @this)
        {
            return @this->GetStartPoint();
        }

        public D2D1_INK_POINT GetStartPoint()
        {
            try
            {
                var point = GetObject().StartPoint;
                var d2d1_point = Unsafe.BitCast<InkPoint, D2D1_INK_POINT>(point);
                return d2d1_point;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                // On failure the caller gets a default point, which it cannot tell apart from a
                // real value.
                return default;
            }
        }

        // HRESULT STDMETHODCALLTYPE AddSegments(const D2D1_INK_BEZIER_SEGMENT* segments, UINT32 segmentsCount);
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int AddSegments(CD2D1InkCcw* @this, D2D1_INK_BEZIER_SEGMENT* arg0, uint arg1)
        {
            return (int)@this->AddSegments(arg0, arg1);
        }

        public HRESULT AddSegments(D2D1_INK_BEZIER_SEGMENT* segments, uint segmentsCount)
        {
            try
            {
                // A null pointer is accepted only with a zero count, because a zero-length span
                // over null is valid and adds nothing.
                if (segmentsCount != 0)
                {
                    Validate.IsNotNull(segments);
                }

                // The checked cast makes a count above int.MaxValue, such as 0x80000000, throw
                // OverflowException instead of wrapping to a negative length. The span views the
                // caller's memory as InkBezierSegment without copying it.
                var span = new ReadOnlySpan<InkBezierSegment>(segments, checked((int)segmentsCount));

                GetObject().AddSegments(span);

                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                // The exception's HResult becomes the COM failure code, so the tunneled exception
                // and the returned status describe the same error.
                return ex.HResult;
            }
        }

        // HRESULT STDMETHODCALLTYPE RemoveSegmentsAtEnd(UINT32 segmentsCount)

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int RemoveSegmentsAtEnd(CD2D1InkCcw* @this, uint arg0)
        {
            return (int)@this->RemoveSegmentsAtEnd(arg0);
        }

        public HRESULT RemoveSegmentsAtEnd(uint segmentsCount)
        {
            try
            {
                // Range checks against the current segment count are left to the managed object.
                // Only int overflow is caught here.
                GetObject().RemoveSegmentsAtEnd(checked((int)segmentsCount));

                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        // HRESULT STDMETHODCALLTYPE SetSegments(UINT32 startSegment, const D2D1_INK_BEZIER_SEGMENT* segments, UINT32 segmentsCount);

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int SetSegments(CD2D1InkCcw* @this, uint arg0, D2D1_INK_BEZIER_SEGMENT* arg1, uint arg2)
        {
            return (int)@this->SetSegments(arg0, arg1, arg2);
        }

        public HRESULT SetSegments(uint startSegment, D2D1_INK_BEZIER_SEGMENT* segments, uint segmentsCount)
        {
            try
            {
                if (segmentsCount != 0)
                {
                    Validate.IsNotNull(segments);
                }

                // The segments are read in place, with the same null and overflow rules as
                // AddSegments.
                var span = new ReadOnlySpan<InkBezierSegment>(segments, checked((int)segmentsCount));

                // startSegment is converted with checked as well. For example, 3000000000 throws
                // here before the managed object is reached.
                GetObject().SetSegments(checked((int)startSegment), span);

                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        // HRESULT STDMETHODCALLTYPE SetSegmentAtEnd(const D2D1_INK_BEZIER_SEGMENT* segment);

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int SetSegmentAtEnd(CD2D1InkCcw* @this, D2D1_INK_BEZIER_SEGMENT* arg0)
        {
            // The instance method's HRESULT is cast to int, which is how the native vtable slot
            // returns it.
            return (int)@this->SetSegmentAtEnd(arg0);
        }

        // UINT32 STDMETHODCALLTYPE GetSegmentCount()

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static uint GetSegmentCount(CD2D1InkCcw* @this)
        {
            return @this->GetSegmentCount();
        }

        public uint GetSegmentCount()
        {
            try
            {
                // If the managed count cannot convert to uint, the checked cast throws, the
                // exception is tunneled and the caller sees 0.
                return checked((uint)GetObject().SegmentCount);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return default;
            }
        }

        // HRESULT STDMETHODCALLTYPE GetSegments(UINT32 startSegment, D2D1_INK_BEZIER_SEGMENT* segments, UINT32 segmentsCount);

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int GetSegments(CD2D1InkCcw* @this, uint arg0, D2D1_INK_BEZIER_SEGMENT* arg1, uint arg2)
        {
            return (int)@this->GetSegments(arg0, arg1, arg2);
        }

        public HRESULT GetSegments(uint startSegment, D2D1_INK_BEZIER_SEGMENT* segments, uint segmentsCount)
        {
            try
            {
                if (segmentsCount != 0)
                {
                    Validate.IsNotNull(segments);
                }

                // This span is writable, so the managed object fills the caller's buffer directly.
                // The caller must supply at least segmentsCount elements.
                var span = new Span<InkBezierSegment>(segments, checked((int)segmentsCount));

                GetObject().GetSegments(checked((int)startSegment), span);

                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        // HRESULT STDMETHODCALLTYPE StreamAsGeometry(ID2D1InkStyle* inkStyle, const D2D1_MATRIX_3X2_F* worldTransform, FLOAT flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink);

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int StreamAsGeometry1(CD2D1InkCcw* @this, ID2D1InkStyle* arg0, D2D_MATRIX_3X2_F* arg1, float arg2, ID2D1SimplifiedGeometrySink* arg3)
        {
            return (int)@this->StreamAsGeometry(arg0, arg1, arg2, arg3);
        }

        public HRESULT StreamAsGeometry(ID2D1InkStyle* inkStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            try
            {
                // Only the sink is validated. inkStyle goes to CreateRef unchecked, and no NotNull
                // is applied to it.
                Validate.IsNotNull(geometrySink);

                // The using declarations dispose the wrapper references when the method returns,
                // so they live only for this call.
                using var inkStyleObj = ComObjectRef.CreateRef<IDeviceInkStyle>(inkStyle);
                using var geometrySinkObj = ComObjectRef.CreateRef<ISimplifiedGeometrySink>(geometrySink).NotNull();

                // The managed call takes the sink first, unlike the native order. A null
                // worldTransform becomes a null nullable matrix. Otherwise the pointer is
                // reinterpreted as Matrix3x2Float and its value is copied.
                GetObject().StreamAsGeometry(
                    geometrySinkObj,
                    inkStyleObj,
                    worldTransform != null ? *(Matrix3x2Float*)worldTransform : null,
                    flatteningTolerance);

                // S_OK is returned only after streaming into the sink has finished without an
                // exception.
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        // HRESULT STDMETHODCALLTYPE GetBounds(ID2D1InkStyle* inkStyle, const D2D1_MATRIX_3X2_F* worldTransform, D2D1_RECT_F* bounds);

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int GetBounds(CD2D1InkCcw* @this, ID2D1InkStyle* arg0, D2D_MATRIX_3X2_F* arg1, D2D_RECT_F* arg2)
        {
            return (int)@this->GetBounds(arg0, arg1, arg2);
        }

        public HRESULT GetBounds(ID2D1InkStyle* inkStyle, D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
        {
            try
            {
                // bounds is the only required pointer, because the result has to be written
                // somewhere.
                Validate.IsNotNull(bounds);

                using var inkStyleObj = ComObjectRef.CreateRef<IDeviceInkStyle>(inkStyle);

                // The identity transform and null style cases go to the managed GetBounds
                // unchanged, through the same null-to-nullable mapping as StreamAsGeometry.
                var result = GetObject().GetBounds(
                    inkStyleObj,
                    worldTransform != null ? *(Matrix3x2Float*)worldTransform : null);

                *bounds = (D2D_RECT_F)CastOperators.__cast(in result);

                // *bounds is written only on the success path. On failure the caller's rectangle
                // is left as it was.
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                // As elsewhere, the tunneled exception's HResult is the failure code.
                return ex.HResult;
            }
        }

    }
}
