/*
 * Serves native input-count and rectangle-mapping calls from a managed ITransform, converting
 * between RECT and RectInt32 in both directions. The public methods forward to static generic Impl
 * helpers, so other wrapper structs can reuse the same bodies through IComGetObject<ITransform>.
 * Each helper validates pointers, copies the inputs into managed arrays, calls the managed
 * transform, and writes results back only after that call returns. Exceptions are tunneled and
 * reported as their HResult, or as zero where the slot returns a count.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Native callers see this struct as an ID2D1Transform whose calls go to the managed ITransform it
/// wraps. The draw, compute and source transform wrappers share its helpers. RECT holds edges while
/// RectInt32 holds a location and size, so rectangles are converted one by one.
/// </summary>
[ComCallableWrapperImpl<ID2D1Transform, ITransform>]
internal unsafe partial struct CD2D1TransformCcw
{
    public uint GetInputCount()
        => GetInputCountImpl<CD2D1TransformCcw>(ref this);

    public HRESULT MapInputRectsToOutputRect(RECT* pInputRects, RECT* pInputOpaqueSubRects, uint inputRectCount, RECT* pOutputRect, RECT* pOutputOpaqueSubRect)
        => MapInputRectsToOutputRectImpl<CD2D1TransformCcw>(ref this, pInputRects, pInputOpaqueSubRects, inputRectCount, pOutputRect, pOutputOpaqueSubRect);

    public HRESULT MapInvalidRect(uint inputIndex, RECT invalidInputRect, RECT* pInvalidOutputRect)
        => MapInvalidRectImpl<CD2D1TransformCcw>(ref this, inputIndex, invalidInputRect, pInvalidOutputRect);

    public HRESULT MapOutputRectToInputRects(RECT* pOutputRect, RECT* pInputRects, uint inputRectsCount)
        => MapOutputRectToInputRectsImpl<CD2D1TransformCcw>(ref this, pOutputRect, pInputRects, inputRectsCount);

    internal static uint GetInputCountImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<ITransform>
    {
        try
        {
            // A negative InputCount makes the checked cast throw, so the native caller sees zero
            // inputs instead of a huge unsigned count.
            return checked((uint)self.GetObject().InputCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    internal static HRESULT MapInputRectsToOutputRectImpl<TSelf>(
        ref TSelf self,
        RECT* pInputRects,
        RECT* pInputOpaqueSubRects,
        uint inputRectCount,
        RECT* pOutputRect,
        RECT* pOutputOpaqueSubRect)
        where TSelf : unmanaged, IComGetObject<ITransform>
    {
        try
        {
            // With a count of zero, both input arrays may be null pointers. The loop below never
            // reads them, and the managed transform receives empty arrays.
            if (inputRectCount != 0)
            {
                Validate.IsNotNull(pInputRects);
                Validate.IsNotNull(pInputOpaqueSubRects);
            }

            Validate.IsNotNull(pOutputRect);
            Validate.IsNotNull(pOutputOpaqueSubRect);

            // Both managed arrays have exactly inputRectCount entries. For example, a count of 2
            // converts pInputRects[0..1] and pInputOpaqueSubRects[0..1] one by one.
            int count = checked((int)inputRectCount);
            RectInt32[] inputRects = new RectInt32[count];
            RectInt32[] inputOpaqueSubRects = new RectInt32[count];
            for (int i = 0; i < count; ++i)
            {
                inputRects[i] = (RectInt32)__cast(in pInputRects[i]);
                inputOpaqueSubRects[i] = (RectInt32)__cast(in pInputOpaqueSubRects[i]);
            }

            // The native outputs are written only after this call returns. If the managed
            // transform throws, *pOutputRect and *pOutputOpaqueSubRect keep whatever the caller
            // had in them.
            self.GetObject().MapInputRectsToOutputRect(
                inputRects,
                inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect);

            *pOutputRect = (RECT)__cast(in outputRect);
            *pOutputOpaqueSubRect = (RECT)__cast(in outputOpaqueSubRect);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT MapInvalidRectImpl<TSelf>(
        ref TSelf self,
        uint inputIndex,
        RECT invalidInputRect,
        RECT* pInvalidOutputRect)
        where TSelf : unmanaged, IComGetObject<ITransform>
    {
        try
        {
            Validate.IsNotNull(pInvalidOutputRect);

            // The invalid rectangle arrives by value, so there is no input pointer to check. A
            // checked conversion turns an inputIndex above int.MaxValue into an OverflowException,
            // which is returned as its HResult.
            self.GetObject().MapInvalidRect(
                checked((int)inputIndex),
                (RectInt32)__cast(in invalidInputRect),
                out RectInt32 invalidOutputRect);

            *pInvalidOutputRect = (RECT)__cast(in invalidOutputRect);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT MapOutputRectToInputRectsImpl<TSelf>(
        ref TSelf self,
        RECT* pOutputRect,
        RECT* pInputRects,
        uint inputRectsCount)
        where TSelf : unmanaged, IComGetObject<ITransform>
    {
        try
        {
            Validate.IsNotNull(pOutputRect);
            if (inputRectsCount != 0)
            {
                Validate.IsNotNull(pInputRects);
            }

            // The managed transform fills an array sized to the caller's count. With a count of
            // zero, pInputRects may be null, and the copy loop below does not run.
            int count = checked((int)inputRectsCount);
            RectInt32[] inputRects = new RectInt32[count];

            self.GetObject().MapOutputRectToInputRects(
                (RectInt32)__cast(in *pOutputRect),
                inputRects);

            // The results are copied back only after the managed call succeeds, so a throw leaves
            // the caller's input rectangles untouched.
            for (int i = 0; i < count; ++i)
            {
                pInputRects[i] = (RECT)__cast(in inputRects[i]);
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // ModuleInitializer runs this when the module loads, before any ITransform can be wrapped.
        // The factory is registered under ID2D1Transform's interface ID, and ID2D1TransformNode,
        // the base interface of ID2D1Transform, is listed alongside it.
        ComObject.RegisterCcwFactory<CD2D1TransformCcw, ITransform>(
            __uuidof<ID2D1Transform>(),
            [__uuidof<ID2D1TransformNode>()]);
    }
}
