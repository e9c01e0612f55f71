/*
 * Builds a Direct2D draw transform whose pixel shader passes its one input through inside the
 * input's bounds and returns transparent black everywhere else. Direct2D reports the input
 * rectangle while mapping input rects to output, and the transform stores it in a field. That
 * rectangle is written into the shader's constant buffer at that point and again when draw info is
 * set. The shader is loaded into the effect context before the draw info is given it.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class TransparentEdgeModeTransform
    : DrawTransform
{
    private RectInt32 inputRect;

    public TransparentEdgeModeTransform(IDeviceEffectContext context)
        : base(context)
    {
    }

    public override int InputCount => 1;

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct TransparentEdgeModeShader
        : ID2D1PixelShader
    {
        /// <summary>
        /// Left, top, right and bottom of the input rectangle, in scene coordinates.
        /// </summary>
        private readonly Int4 inputRectLTRB;

        public Float4 Execute()
        {
            Float2 scenePos = D2D.GetScenePosition().XY;
            // A position is unchanged by clamping only if it lies within the bounds on both axes.
            // For example, with bounds (0,0,100,100), the position (150.5, 20.5) clamps to (100,
            // 20.5), so the pixel becomes transparent.
            Float2 scenePosClamped = Clamp(scenePos, inputRectLTRB.XY, inputRectLTRB.ZW);
            return All(scenePos == scenePosClamped)
                ? D2D.GetInput(0)
                : default;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<TransparentEdgeModeShader>(effectImpl);
        }
    }

    protected override void OnSetDrawInfo()
    {
        EffectContext.LoadPixelShader<TransparentEdgeModeShader>();
        DrawInfo.SetPixelShader<TransparentEdgeModeShader>();

        UpdateShaderConstants();
        base.OnSetDrawInfo();
    }

    private void UpdateShaderConstants()
    {
        DrawInfo.SetPixelShaderConstantBuffer(
            new TransparentEdgeModeShader(new Int4(inputRect.Left, inputRect.Top, inputRect.Right, inputRect.Bottom))
        );
    }

    protected override void OnMapInputRectsToOutputRect(
        ReadOnlySpan<RectInt32> inputRects,
        ReadOnlySpan<RectInt32> inputOpaqueSubRects,
        out RectInt32 outputRect,
        out RectInt32 outputOpaqueSubRect)
    {
        // Any count other than one matches neither InputCount nor the single-input shader.
        if (inputRects.Length != 1 || inputOpaqueSubRects.Length != 1)
        {
            throw new ArgumentOutOfRangeException();
        }

        inputRect = inputRects[0];
        // Transparent pixels extend the output without bound.
        outputRect = RectInt32.LogicallyInfinite;
        outputOpaqueSubRect = inputOpaqueSubRects[0];

        // The shader constants change whenever inputRect does.
        UpdateShaderConstants();
    }

    protected override void OnMapOutputRectToInputRects(
        RectInt32 outputRect,
        Span<RectInt32> inputRects)
    {
        // Each output pixel samples the input at its own position.
        inputRects.Fill(outputRect);
    }

    protected override void OnMapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
    {
        invalidOutputRect = invalidInputRect;
    }
}
