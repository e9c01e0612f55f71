/*
 * Implements IDeviceContext members on D2D1DeviceContext6 by calling the native device context.
 * Each method holds a self handle for the length of the call, turns managed wrappers into COM
 * pointers with ComObject.GetIUnknown, calls the native method, and converts the results back.
 * Native failures throw through ThrowOnError(this). Rectangle results are copied from D2D_RECT_F
 * arrays into new RectFloat arrays, and an empty result returns the shared empty array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Direct2D1;

// The IDeviceContext members that D2D1DeviceContext6.cs leaves to this half: the compatible
// (bitmap) context, geometry realizations and the effect rectangle queries.
internal partial class D2D1DeviceContext6
{
    /// <inheritdoc cref="IDeviceContext.CreateCompatibleDeviceContext(SizeFloat?, SizeInt32?, DevicePixelFormat?, CompatibleDeviceContextOptions)"/>
    public unsafe ICompatibleDeviceContext CreateCompatibleDeviceContext(
        SizeFloat? desiredSize = null,
        SizeInt32? desiredPixelSize = null,
        DevicePixelFormat? desiredPixelFormat = null,
        CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None)
    {
        // The handle provides pD2D1DeviceContext6 for the whole method and is released by the
        // using at the end.
        using var self = AcquireSelfHandle();

        // Each null argument is passed as a null pointer, so the native call takes the size, pixel
        // size or format of this context.
        D2D_SIZE_F size = desiredSize.HasValue ? Unsafe.BitCast<SizeFloat, D2D_SIZE_F>(desiredSize.GetValueOrDefault()) : default;
        // Unsafe.BitCast requires the managed and native structs to have the same size, so
        // SizeInt32 and D2D_SIZE_U, for example, must both be two 32-bit fields.
        D2D_SIZE_U pixelSize = desiredPixelSize.HasValue ? Unsafe.BitCast<SizeInt32, D2D_SIZE_U>(desiredPixelSize.GetValueOrDefault()) : default;
        D2D1_PIXEL_FORMAT pixelFormat = desiredPixelFormat.HasValue ? Unsafe.BitCast<DevicePixelFormat, D2D1_PIXEL_FORMAT>(desiredPixelFormat.GetValueOrDefault()) : default;

        using ComPtr<ID2D1BitmapRenderTarget> spBitmapRenderTarget = default;
        // The options enum is cast directly to the native options, so the managed values must
        // match the native ones.
        self.pD2D1DeviceContext6->CreateCompatibleRenderTarget(
            desiredSize.HasValue ? &size : null,
            desiredPixelSize.HasValue ? &pixelSize : null,
            desiredPixelFormat.HasValue ? &pixelFormat : null,
            (D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS)options,
            spBitmapRenderTarget.GetAddressOf()).ThrowOnError(this);

        // The result wraps the native bitmap render target. The local ComPtr is still disposed
        // when the method returns, releasing the reference it holds.
        return ComObjectRef.CreateRef<ICompatibleDeviceContext>(spBitmapRenderTarget)
            .NotNull("ComObjectRef.CreateRef<ICompatibleDeviceContext>(spBitmapRenderTarget)");
    }

    /// <inheritdoc cref="IDeviceContext.DrawGeometryRealization(IGeometryRealization, IDeviceBrush)"/>
    public unsafe void DrawGeometryRealization(IGeometryRealization geometryRealization, IDeviceBrush brush)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GeometryRealization> spGeometryRealization = default;
        // Both wrappers are converted before any drawing, so a conversion failure throws and
        // nothing is drawn.
        HRESULT hr = ComObject.GetIUnknown(geometryRealization, &spGeometryRealization);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spBrush = default;
        hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->DrawGeometryRealization(spGeometryRealization, spBrush);
    }

    /// <inheritdoc cref="IDeviceContext.GetEffectInvalidRectangles(IDeviceEffect)"/>
    public unsafe IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Effect> spEffect = default;
        HRESULT hr = ComObject.GetIUnknown(effect, &spEffect);
        hr.ThrowOnError(this);

        uint count;
        // The native API is called twice: first for the count, then to fill an array of exactly
        // that size. The effect pointer is held across both calls.
        self.pD2D1DeviceContext6->GetEffectInvalidRectangleCount(spEffect, &count).ThrowOnError(this);
        if (count == 0)
        {
            return Array.Empty<RectFloat>();
        }

        // A count above int.MaxValue makes the checked cast throw OverflowException before any
        // buffer is allocated.
        D2D_RECT_F[] d2dRects = new D2D_RECT_F[checked((int)count)];
        fixed (D2D_RECT_F* pD2DRects = d2dRects)
        {
            self.pD2D1DeviceContext6->GetEffectInvalidRectangles(spEffect, pD2DRects, count).ThrowOnError(this);
        }

        RectFloat[] rects = new RectFloat[d2dRects.Length];
        for (int i = 0; i < rects.Length; ++i)
        {
            rects[i] = __cast(in d2dRects[i]);
        }

        return rects;
    }

    /// <inheritdoc cref="IDeviceContext.GetEffectRequiredInputRectangles(IDeviceEffect, in RectFloat?, ReadOnlySpan{EffectInputDescription})"/>
    public unsafe IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(
        IDeviceEffect renderEffect,
        in RectFloat? renderImageRectangle,
        ReadOnlySpan<EffectInputDescription> inputDescriptions)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Effect> spRenderEffect = default;
        HRESULT hr = ComObject.GetIUnknown(renderEffect, &spRenderEffect);
        hr.ThrowOnError(this);

        // With no input descriptions, the method returns before the native call, although the
        // render effect has already been converted and checked above.
        int count = inputDescriptions.Length;
        if (count == 0)
        {
            return Array.Empty<RectFloat>();
        }

        // The native descriptions borrow each input effect's pointer; the references taken here
        // are released once the call returns.
        ComPtr<ID2D1Effect>[] spInputEffects = new ComPtr<ID2D1Effect>[count];
        try
        {
            D2D1_EFFECT_INPUT_DESCRIPTION[] d2dDescriptions = new D2D1_EFFECT_INPUT_DESCRIPTION[count];
            for (int i = 0; i < count; ++i)
            {
                // The array element is pinned so that GetIUnknown can write the reference straight
                // into the slot that the finally block disposes. This covers a throw partway
                // through the loop, where only the slots filled so far hold references.
                fixed (ComPtr<ID2D1Effect>* pSpInputEffect = &spInputEffects[i])
                {
                    ComObject.GetIUnknown(inputDescriptions[i].Effect, pSpInputEffect).ThrowOnError(this);
                }

                RectFloat inputRectangle = inputDescriptions[i].InputRectangle;
                d2dDescriptions[i].effect = spInputEffects[i].Get();
                // A negative InputIndex makes the checked cast throw, and the finally block then
                // releases the references taken so far.
                d2dDescriptions[i].inputIndex = checked((uint)inputDescriptions[i].InputIndex);
                d2dDescriptions[i].inputRectangle = __cast(in inputRectangle);
            }

            // A null render rectangle is passed as a null pointer: the effect's whole output.
            D2D_RECT_F? d2dRenderImageRectangle = __cast(in renderImageRectangle);
            D2D_RECT_F d2dRenderImageRectangleValue = d2dRenderImageRectangle.GetValueOrDefault();

            D2D_RECT_F[] d2dRequiredInputRects = new D2D_RECT_F[count];
            fixed (D2D1_EFFECT_INPUT_DESCRIPTION* pD2DDescriptions = d2dDescriptions)
            fixed (D2D_RECT_F* pD2DRequiredInputRects = d2dRequiredInputRects)
            {
                // The tunnel is open only around the native call. et.ThrowOnError(this, hr) can
                // then raise an exception that a managed callback recorded through ExceptionTunnel
                // during the call, or else fail on hr.
                using var et = new ExceptionTunnel();
                hr = self.pD2D1DeviceContext6->GetEffectRequiredInputRectangles(
                    spRenderEffect,
                    d2dRenderImageRectangle.HasValue ? &d2dRenderImageRectangleValue : null,
                    pD2DDescriptions,
                    pD2DRequiredInputRects,
                    (uint)count);
                et.ThrowOnError(this, hr);
            }

            RectFloat[] requiredInputRects = new RectFloat[count];
            for (int i = 0; i < count; ++i)
            {
                requiredInputRects[i] = __cast(in d2dRequiredInputRects[i]);
            }

            return requiredInputRects;
        }
        finally
        {
            // Every slot is disposed, including default slots that were never filled. This runs on
            // success as well, after the results have been copied out.
            for (int i = 0; i < spInputEffects.Length; ++i)
            {
                spInputEffects[i].Dispose();
            }
        }
    }
}
