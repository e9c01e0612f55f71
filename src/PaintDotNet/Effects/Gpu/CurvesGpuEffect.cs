/*
 * Applies a curves adjustment on the GPU by turning the token's control points into lookup tables
 * and feeding them to table-transfer effects over the source image. OnCreateOutput builds a
 * luminosity effect, an RGB effect and a passthrough node, and returns the passthrough as the
 * effect's output. OnUpdateOutput fills the tables for the token's mode and points the passthrough
 * at the matching effect. OnInvalidateDeviceResources disposes all three device-bound effects, and
 * the next OnCreateOutput rebuilds them.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu;

[EffectCategory(EffectCategory.Adjustment)]
internal sealed class CurvesGpuEffect
    : GpuImageEffect<CurvesGpuEffectToken>
{
    /// <summary>
    /// Both transfer effects exist at once; only the one chosen by the token's mode is wired into
    /// output, so switching modes only rewires the passthrough.
    /// </summary>
    private LuminosityTableTransferEffect? lumTableTransfer;
    private TableTransferEffect2? rgbTableTransfer;
    /// <summary>
    /// Stable node handed out by OnCreateOutput; OnUpdateOutput only changes its input, so the
    /// returned image never has to be replaced.
    /// </summary>
    private PassthroughEffect? output;

    private protected override bool IsBuiltInEffect => true;

    protected override IEffectConfigForm OnCreateConfigForm()
    {
        return new CurvesGpuEffectForm();
    }

    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;

        // Premultiplied on both sides matches the Premultiplied alpha modes given to the two
        // transfer effects below.
        renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
        renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;

        base.OnInitializeRenderInfo(renderInfo);
    }

    protected override void OnInvalidateDeviceResources()
    {
        DisposableUtil.Free(ref lumTableTransfer);
        DisposableUtil.Free(ref rgbTableTransfer);
        DisposableUtil.Free(ref output);

        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        lumTableTransfer = new LuminosityTableTransferEffect(deviceContext);
        lumTableTransfer.Properties.Input.Set(Environment.SourceImage, true);
        lumTableTransfer.Properties.AlphaMode.SetValue(LuminosityTableTransferAlphaMode.Premultiplied);

        rgbTableTransfer = new TableTransferEffect2(deviceContext);
        rgbTableTransfer.Properties.Input.Set(Environment.SourceImage, true);
        // Only red, green and blue tables are filled in OnUpdateOutput, so the alpha table is
        // disabled and alpha passes through unchanged.
        rgbTableTransfer.Properties.AlphaDisable.SetValue(true);
        rgbTableTransfer.Properties.AlphaMode.SetValue(TableTransferAlphaMode2.Premultiplied);

        output = new PassthroughEffect(deviceContext);

        return output;
    }

    protected override InspectTokenAction OnInspectTokenChanges(CurvesGpuEffectToken oldToken, CurvesGpuEffectToken newToken)
    {
        // Every token change asks for an output update without comparing old and new tokens, so
        // the tables are refilled even when nothing relevant changed.
        return InspectTokenAction.UpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        // The pool may hand back a longer array, so the span is cut to exactly 1024 entries; in
        // RGB mode the three channels share this buffer, each SetValue call coming before the next
        // table overwrites it.
        const int tableSize = 256 * 4;
        float[] tempBuffer = ArrayPool<float>.Shared.Rent(tableSize);
        Span<float> tempSpan = tempBuffer.AsSpan(0, tableSize);

        switch (Token.ColorTransferMode)
        {
            case CurveTransferMode.Luminosity:
                // Luminosity mode reads only the first control-point list; any others in the token
                // are ignored here.
                IReadOnlyList<Point2Double> curve = ConvertFromLegacyCurve(Token.ControlPoints[0]);
                FunctionInterpolator.Create(FunctionInterpolationMode.MonotonicCubic, curve)
                    .CreateLookupTable(tempSpan, 0.0, 1.0);

                lumTableTransfer!.Properties.LuminosityTable.SetValue(tempSpan);

                output!.Properties.Input.Set(lumTableTransfer, true);

                break;

            case CurveTransferMode.Rgb:
                IReadOnlyList<Point2Double> redCurve = ConvertFromLegacyCurve(Token.ControlPoints[0]);
                IReadOnlyList<Point2Double> greenCurve = ConvertFromLegacyCurve(Token.ControlPoints[1]);
                IReadOnlyList<Point2Double> blueCurve = ConvertFromLegacyCurve(Token.ControlPoints[2]);

                FunctionInterpolator.Create(FunctionInterpolationMode.MonotonicCubic, redCurve)
                    .CreateLookupTable(tempSpan, 0.0, 1.0);

                rgbTableTransfer!.Properties.RedTable.SetValue(tempSpan);

                FunctionInterpolator.Create(FunctionInterpolationMode.MonotonicCubic, greenCurve)
                    .CreateLookupTable(tempSpan, 0.0, 1.0);

                rgbTableTransfer!.Properties.GreenTable.SetValue(tempSpan);

                FunctionInterpolator.Create(FunctionInterpolationMode.MonotonicCubic, blueCurve)
                    .CreateLookupTable(tempSpan, 0.0, 1.0);

                rgbTableTransfer!.Properties.BlueTable.SetValue(tempSpan);

                output!.Properties.Input.Set(rgbTableTransfer, true);

                break;

            default:
                throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(this.Token.ColorTransferMode, $"this.{nameof(Token)}.{nameof(Token.ColorTransferMode)}"));
        }

        // The rented buffer goes back to the shared pool once every table has been set, without
        // clearing it.
        ArrayPool<float>.Shared.Return(tempBuffer, false);

        base.OnUpdateOutput(deviceContext);
    }

    /// <summary>
    /// Scales integer control points from the 0..255 range to 0..1; for example (128, 64) becomes
    /// (0.50196, 0.25098). SortedList enumerates keys in ascending order, so the points come out
    /// sorted by x, and an empty list yields an empty curve.
    /// </summary>
    private static IReadOnlyList<Point2Double> ConvertFromLegacyCurve(SortedList<int, int> legacyCurve)
    {
        var curve = new List<Point2Double>();

        foreach (KeyValuePair<int, int> kvp in legacyCurve)
        {
            int index = kvp.Key;
            int value = kvp.Value;

            curve.Add(new Point2Double(index / 255.0, value / 255.0));
        }

        return curve;
    }
}
