using ComputeSharp;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal static class ShaderBufferConverter
    {
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants borderConstants(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Int4 inputRectLTRB(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants transformConstants(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants multisample4xConstants(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 unitOffset(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants value);

        // map from private and deep structure to flattened outer state structure.
        [MethodImpl(MethodImplOptions.AggressiveInlining), SkipLocalsInit]
        public static void FromManaged(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlySoftBorderShader shader,
            out Offset4xBuffer buffer)
        {
            buffer.borderConstants_baseConstants_inputRectLTRB = inputRectLTRB(in baseConstants(in borderConstants(in shader)));
            buffer.transformConstants_offset = offset(in transformConstants(in shader));
            buffer.multisample4xConstants_unitOffset = unitOffset(in multisample4xConstants(in shader));
        }

        // map from flattened outer state structure to private and deep structure.
        [MethodImpl(MethodImplOptions.AggressiveInlining), SkipLocalsInit]
        public static PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlySoftBorderShader ToManaged(
            in Offset4xBuffer buffer)
        {
            Unsafe.SkipInit(out PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlySoftBorderShader shader);

            inputRectLTRB(in baseConstants(in borderConstants(in shader))) = buffer.borderConstants_baseConstants_inputRectLTRB;
            offset(in transformConstants(in shader)) = buffer.transformConstants_offset;
            unitOffset(in multisample4xConstants(in shader)) = buffer.multisample4xConstants_unitOffset;

            return shader;
        }
    }
}
