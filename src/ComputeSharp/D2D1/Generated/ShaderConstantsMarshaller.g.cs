#pragma warning disable

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// Helpers to convert between <see cref="Offset4xConstants"/> and the original type.
/// </summary>
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
internal static class ShaderConstantsMarshaller
{
    /// <summary>
    /// A <see cref="global::System.Runtime.CompilerServices.UnsafeAccessorAttribute"/> for <c>PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader.borderConstants</c>.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "borderConstants")]
    extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants borderConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader value);

    /// <summary>
    /// A <see cref="global::System.Runtime.CompilerServices.UnsafeAccessorAttribute"/> for <c>PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants.baseConstants</c>.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "baseConstants")]
    extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants value);

    /// <summary>
    /// A <see cref="global::System.Runtime.CompilerServices.UnsafeAccessorAttribute"/> for <c>PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants.inputRectLTRB</c>.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "inputRectLTRB")]
    extern static ref global::ComputeSharp.Int4 inputRectLTRB(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

    /// <summary>
    /// A <see cref="global::System.Runtime.CompilerServices.UnsafeAccessorAttribute"/> for <c>PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader.transformConstants</c>.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "transformConstants")]
    extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants transformConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader value);

    /// <summary>
    /// A <see cref="global::System.Runtime.CompilerServices.UnsafeAccessorAttribute"/> for <c>PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants.offset</c>.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "offset")]
    extern static ref global::ComputeSharp.Float2 offset(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants value);

    /// <summary>
    /// A <see cref="global::System.Runtime.CompilerServices.UnsafeAccessorAttribute"/> for <c>PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader.multisample4xConstants</c>.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "multisample4xConstants")]
    extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants multisample4xConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader value);

    /// <summary>
    /// A <see cref="global::System.Runtime.CompilerServices.UnsafeAccessorAttribute"/> for <c>PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants.unitOffset</c>.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "unitOffset")]
    extern static ref global::ComputeSharp.Float2 unitOffset(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants value);

    /// <summary>
    /// Converts a given <see langword="struct"/> to its blittable equivalent.
    /// </summary>
    /// <param name="shader">The input <see langword="struct"/> instance to convert.</param>
    /// <param name="buffer">The resulting blittable <see langword="struct"/> instance.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    [global::System.Runtime.CompilerServices.SkipLocalsInit]
    public static void FromManaged(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader shader, out Offset4xConstants buffer)
    {
        buffer.borderConstants_baseConstants_inputRectLTRB = ShaderConstantsMarshaller.inputRectLTRB(in ShaderConstantsMarshaller.baseConstants(in ShaderConstantsMarshaller.borderConstants(in shader)));
        buffer.transformConstants_offset = ShaderConstantsMarshaller.offset(in ShaderConstantsMarshaller.transformConstants(in shader));
        buffer.multisample4xConstants_unitOffset = ShaderConstantsMarshaller.unitOffset(in ShaderConstantsMarshaller.multisample4xConstants(in shader));
    }

    /// <summary>
    /// Converts a given <see langword="struct"/> from its blittable equivalent.
    /// </summary>
    /// <param name="buffer">The input blittable <see langword="struct"/> instance to convert.</param>
    /// <returns>The resulting <see langword="struct"/> instance.</returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    [global::System.Runtime.CompilerServices.SkipLocalsInit]
    public static global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader ToManaged(in Offset4xConstants buffer)
    {
        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample4xDrawTransform.TranslationOnlySoftBorderShader shader);
        ShaderConstantsMarshaller.inputRectLTRB(in ShaderConstantsMarshaller.baseConstants(in ShaderConstantsMarshaller.borderConstants(in shader))) = buffer.borderConstants_baseConstants_inputRectLTRB;
        ShaderConstantsMarshaller.offset(in ShaderConstantsMarshaller.transformConstants(in shader)) = buffer.transformConstants_offset;
        ShaderConstantsMarshaller.unitOffset(in ShaderConstantsMarshaller.multisample4xConstants(in shader)) = buffer.multisample4xConstants_unitOffset;

        return shader;
    }
}
