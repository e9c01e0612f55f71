using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using BaseDrawTransform = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform;
using ScaleOnlyHardBorderShader = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample16xDrawTransform.ScaleOnlyHardBorderShader;

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal static class ScaleOnlyHardBorderShaderAccessors
    {
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref BaseDrawTransform.HardBorderNoRotationConstants borderConstants(in this ScaleOnlyHardBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref BaseDrawTransform.BaseHardBorderConstants baseConstants(in this BaseDrawTransform.HardBorderNoRotationConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref BaseDrawTransform.BaseBorderConstants baseConstants(in this BaseDrawTransform.BaseHardBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Int4 inputRectLTRB(in this BaseDrawTransform.BaseBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float4 inputRectHardClampLTRB(in this BaseDrawTransform.BaseHardBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref BaseDrawTransform.ScaleOnlyConstants transformConstants(in this ScaleOnlyHardBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 scale(in this BaseDrawTransform.ScaleOnlyConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref BaseDrawTransform.Multisample16xConstants multisample16xConstants(in this ScaleOnlyHardBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset0(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset1(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset2(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset3(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset4(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset5(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset6(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset7(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset8(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset9(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset10(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset11(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset12(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset13(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset14(in this BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref ComputeSharp.Float2 offset15(in this BaseDrawTransform.Multisample16xConstants value);


        /// <summary>
        /// Converts a managed shader of type <see cref="ScaleOnlyHardBorderShader"/> to its output constant buffer type.
        /// </summary>
        /// <param name="shader">The input <see cref="ScaleOnlyHardBorderShader"/> value.</param>
        /// <param name="buffer">The <see cref="HardClampScale16xConstants"/> output value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static void FromManaged(in ScaleOnlyHardBorderShader shader, out HardClampScale16xConstants buffer)
        {
            buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB = shader.borderConstants().baseConstants().baseConstants().inputRectLTRB();
            buffer.borderConstants_baseConstants_inputRectHardClampLTRB = shader.borderConstants().baseConstants().inputRectHardClampLTRB();
            buffer.transformConstants_scale = shader.transformConstants().scale();
            buffer.multisample16xConstants_offset0 = shader.multisample16xConstants().offset0();
            buffer.multisample16xConstants_offset1 = shader.multisample16xConstants().offset1();
            buffer.multisample16xConstants_offset2 = shader.multisample16xConstants().offset2();
            buffer.multisample16xConstants_offset3 = shader.multisample16xConstants().offset3();
            buffer.multisample16xConstants_offset4 = shader.multisample16xConstants().offset4();
            buffer.multisample16xConstants_offset5 = shader.multisample16xConstants().offset5();
            buffer.multisample16xConstants_offset6 = shader.multisample16xConstants().offset6();
            buffer.multisample16xConstants_offset7 = shader.multisample16xConstants().offset7();
            buffer.multisample16xConstants_offset8 = shader.multisample16xConstants().offset8();
            buffer.multisample16xConstants_offset9 = shader.multisample16xConstants().offset9();
            buffer.multisample16xConstants_offset10 = shader.multisample16xConstants().offset10();
            buffer.multisample16xConstants_offset11 = shader.multisample16xConstants().offset11();
            buffer.multisample16xConstants_offset12 = shader.multisample16xConstants().offset12();
            buffer.multisample16xConstants_offset13 = shader.multisample16xConstants().offset13();
            buffer.multisample16xConstants_offset14 = shader.multisample16xConstants().offset14();
            buffer.multisample16xConstants_offset15 = shader.multisample16xConstants().offset15();
        }

        /// <summary>
        /// Converts an output constant buffer of type <see cref="HardClampScale16xConstants"/> to a managed shader of type <see cref="ScaleOnlyHardBorderShader"/>.
        /// </summary>
        /// <param name="buffer">The <see cref="HardClampScale16xConstants"/> input buffer.</param>
        /// <returns>The resulting <see cref="ScaleOnlyHardBorderShader"/> value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static ScaleOnlyHardBorderShader ToManaged(in HardClampScale16xConstants buffer)
        {
            Unsafe.SkipInit(out ScaleOnlyHardBorderShader shader);
            shader.borderConstants().baseConstants().baseConstants().inputRectLTRB() = buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB;
            shader.borderConstants().baseConstants().inputRectHardClampLTRB() = buffer.borderConstants_baseConstants_inputRectHardClampLTRB;
            shader.transformConstants().scale() = buffer.transformConstants_scale;
            shader.multisample16xConstants().offset0() = buffer.multisample16xConstants_offset0;
            shader.multisample16xConstants().offset1() = buffer.multisample16xConstants_offset1;
            shader.multisample16xConstants().offset2() = buffer.multisample16xConstants_offset2;
            shader.multisample16xConstants().offset3() = buffer.multisample16xConstants_offset3;
            shader.multisample16xConstants().offset4() = buffer.multisample16xConstants_offset4;
            shader.multisample16xConstants().offset5() = buffer.multisample16xConstants_offset5;
            shader.multisample16xConstants().offset6() = buffer.multisample16xConstants_offset6;
            shader.multisample16xConstants().offset7() = buffer.multisample16xConstants_offset7;
            shader.multisample16xConstants().offset8() = buffer.multisample16xConstants_offset8;
            shader.multisample16xConstants().offset9() = buffer.multisample16xConstants_offset9;
            shader.multisample16xConstants().offset10() = buffer.multisample16xConstants_offset10;
            shader.multisample16xConstants().offset11() = buffer.multisample16xConstants_offset11;
            shader.multisample16xConstants().offset12() = buffer.multisample16xConstants_offset12;
            shader.multisample16xConstants().offset13() = buffer.multisample16xConstants_offset13;
            shader.multisample16xConstants().offset14() = buffer.multisample16xConstants_offset14;
            shader.multisample16xConstants().offset15() = buffer.multisample16xConstants_offset15;
            return shader;
        }
    }
}
