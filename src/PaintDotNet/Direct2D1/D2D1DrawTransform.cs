/*
 * Adapts a Direct2D draw transform to IDrawTransform and converts between the program's RectInt32
 * and the Win32 RECT used by the native interface. The mapping methods convert their inputs, call
 * the native method, pass its HRESULT to an ExceptionTunnel and convert the results back.
 * SetDrawInfo hands the transform the native draw-info that sits behind a managed IDrawInfo. Every
 * member opens a SelfHandle first, so use after disposal throws before native code runs.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1DrawTransform>]
    internal unsafe partial class D2D1DrawTransform
        : ComObjectRef
        , IDrawTransform
    {
        public D2D1DrawTransform(ID2D1DrawTransform* pObject)
            : base((IUnknown*)pObject)
        {
        }

        public int InputCount
        {
            get
            {
                using var selfLockScope = AcquireSelfHandle();
                // Checked conversion: a native count above int.MaxValue throws OverflowException
                // instead of wrapping to a negative value.
                return checked((int)selfLockScope.pD2D1DrawTransform->GetInputCount());
            }
        }

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            using var selfLockScope = AcquireSelfHandle();

            // The two spans describe the same inputs, one entry each; unequal lengths throw before
            // anything is allocated, because only one count is passed to the native call.
            if (inputRects.Length != inputOpaqueSubRects.Length)
            {
                ExceptionUtil.ThrowArgumentException();
            }

            // Copies the rects into zero-initialised native RECT arrays; with 3 inputs, both
            // arrays hold 3 RECTs and 3 is passed as the count.
            using var inputRectsArr = NativeAlloc.New<RECT>(inputRects.Length, initMemory: true);
            WindowsUtil.ConvertToRECTs(inputRects, inputRectsArr);

            using var inputOpaqueSubRectsArr = NativeAlloc.New<RECT>(inputOpaqueSubRects.Length, initMemory: true);
            WindowsUtil.ConvertToRECTs(inputOpaqueSubRects, inputOpaqueSubRectsArr);

            RECT outputRectRECT;
            RECT outputOpaqueSubRectRECT;
            // Created before the native call and given its HRESULT afterwards, so a failure is
            // raised through the tunnel.
            using var exceptionTunnel = new ExceptionTunnel();

            var hr = selfLockScope.pD2D1DrawTransform->MapInputRectsToOutputRect(
                inputRectsArr,
                inputOpaqueSubRectsArr,
                (uint)inputRects.Length,
                &outputRectRECT,
                &outputOpaqueSubRectRECT);
            exceptionTunnel.ThrowOnError(hr);

            // Converts the RECTs filled by the native method back to RectInt32 for the out
            // parameters.
            outputRect = (RectInt32)CastOperators.__cast(in outputRectRECT);
            outputOpaqueSubRect = (RectInt32)CastOperators.__cast(in outputOpaqueSubRectRECT);
        }

        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            using var selfLockScope = AcquireSelfHandle();

            RECT invalidOutputRectRECT;
            using var exceptionTunnel = new ExceptionTunnel();

            // Checked conversion: a negative inputIndex throws OverflowException before the native
            // call.
            var hr = selfLockScope.pD2D1DrawTransform->MapInvalidRect(
                checked((uint)inputIndex),
                (RECT)CastOperators.__cast(in invalidInputRect),
                &invalidOutputRectRECT);
            exceptionTunnel.ThrowOnError(hr);
            
            invalidOutputRect = (RectInt32)CastOperators.__cast(in invalidOutputRectRECT);
        }

        public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            using var selfLockScope = AcquireSelfHandle();

            var outputRectRECT = (RECT)CastOperators.__cast(in outputRect);
            // The caller's span is pinned and reused as the RECT output buffer, so the native
            // method writes straight into it; the span's length sets how many input rects are
            // asked for.
            fixed (RectInt32* pRectInt32s = &inputRects.GetPinnableReference())
            {
                var pRECTs = (RECT*)pRectInt32s;

                using var exceptionTunnel = new ExceptionTunnel();

                var hr = selfLockScope.pD2D1DrawTransform->MapOutputRectToInputRects(
                    &outputRectRECT,
                    pRECTs,
                    (uint)inputRects.Length);
                exceptionTunnel.ThrowOnError(hr);

                // Converts the written RECTs in place into RectInt32 values in the same memory,
                // which leaves the results in the caller's span.
                WindowsUtil.ConvertToRectInt32s(pRECTs, pRectInt32s, inputRects.Length);
            }
        }

        public void SetDrawInfo(IDrawInfo drawInfo)
        {
            using var selfLockScope = AcquireSelfHandle();

            // Fetches the ID2D1DrawInfo behind the managed object; a failed fetch throws before
            // the transform is called.
            using var pD2D1DrawInfo = default(ComPtr<ID2D1DrawInfo>);
            ((IGetHandle)drawInfo)
                .GetIUnknown(&pD2D1DrawInfo)
                .ThrowOnError();

            using var exceptionTunnel = new ExceptionTunnel();

            var hr = selfLockScope.pD2D1DrawTransform->SetDrawInfo(pD2D1DrawInfo.Get());
            exceptionTunnel.ThrowOnError(hr);
        }
    }
}
