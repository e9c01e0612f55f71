using ComputeSharp.D2D1.Interop;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ComputeSharp.D2D1.Generated;

/// <inheritdoc cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader"/>
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
internal static class TranslationOnlyHardBorderShaderBridge
{
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "borderConstants")]
    private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.HardBorderNoRotationConstants borderConstants(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "baseConstants")]
    private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants baseConstants(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.HardBorderNoRotationConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "baseConstants")]
    private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "inputRectLTRB")]
    private static extern ref ComputeSharp.Int4 inputRectLTRB(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "inputRectHardClampLTRB")]
    private static extern ref ComputeSharp.Float4 inputRectHardClampLTRB(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "transformConstants")]
    private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants transformConstants(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset")]
    private static extern ref ComputeSharp.Float2 offset(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "multisample4xConstants")]
    private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants multisample4xConstants(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "unitOffset")]
    private static extern ref ComputeSharp.Float2 unitOffset(
        this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants value);

    /// <summary>
    /// Converts an instance of type <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader"/> to the marshalled type <see cref="HardClampOffset4xBuffer"/>.
    /// </summary>
    /// <param name="shader">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader"/> instance to marshal.</param>
    /// <param name="buffer">The resulting <see cref="HardClampOffset4xBuffer"/> value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static void FromManaged(in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader shader, out HardClampOffset4xBuffer buffer)
    {
        buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB = inputRectLTRB(baseConstants(baseConstants(borderConstants(shader))));
        buffer.borderConstants_baseConstants_inputRectHardClampLTRB = inputRectHardClampLTRB(baseConstants(borderConstants(shader)));
        buffer.transformConstants_offset = offset(transformConstants(shader));
        buffer.multisample4xConstants_unitOffset = unitOffset(multisample4xConstants(shader));
    }

    /// <summary>
    /// Converts an instance of the marshalled type <see cref="HardClampOffset4xBuffer"/> to type <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader"/>.
    /// </summary>
    /// <param name="buffer">The input <see cref="HardClampOffset4xBuffer"/> instance to marshal.</param>
    /// <returns>The resulting <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader"/> value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader ToManaged(in HardClampOffset4xBuffer buffer)
    {
        Unsafe.SkipInit(out PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader shader);

        inputRectLTRB(baseConstants(baseConstants(borderConstants(shader)))) = buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB;
        inputRectHardClampLTRB(baseConstants(borderConstants(shader))) = buffer.borderConstants_baseConstants_inputRectHardClampLTRB;
        offset(transformConstants(shader)) = buffer.transformConstants_offset;
        unitOffset(multisample4xConstants(shader)) = buffer.multisample4xConstants_unitOffset;

        return shader;
    }
}
