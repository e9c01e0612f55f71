#pragma warning disable CS0169
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using ComputeSharp.D2D1.Interop;
using System.CodeDom.Compiler;

#nullable enable

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal static class MatrixHardBorderShaderMarshaller2
    {
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.HardBorderConstants borderConstants(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.MatrixHardBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants baseConstants(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.HardBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::ComputeSharp.Int4 inputRectLTRB(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::ComputeSharp.Float4 inputRectHardClampLTRB(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants transformConstants(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.MatrixHardBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::ComputeSharp.Float2 matrixRow1(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::ComputeSharp.Float2 matrixRow2(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::ComputeSharp.Float2 matrixRow3(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants multisample4xConstants(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.MatrixHardBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref global::ComputeSharp.Float2 unitOffset(in this global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static void FromManaged(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.MatrixHardBorderShader shader, out HardClampMatrix4xBuffer buffer)
        {
            buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB = inputRectLTRB(baseConstants(baseConstants(borderConstants(shader))));
            buffer.borderConstants_baseConstants_inputRectHardClampLTRB = inputRectHardClampLTRB(baseConstants(borderConstants(shader)));
            buffer.transformConstants_matrixRow1 = matrixRow1(transformConstants(shader));
            buffer.transformConstants_matrixRow2 = matrixRow2(transformConstants(shader));
            buffer.transformConstants_matrixRow3 = matrixRow3(transformConstants(shader));
            buffer.multisample4xConstants_unitOffset = unitOffset(multisample4xConstants(shader));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.MatrixHardBorderShader ToManaged(in HardClampMatrix4xBuffer buffer)
        {
            Unsafe.SkipInit(out global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.MatrixHardBorderShader shader);
            inputRectLTRB(baseConstants(baseConstants(borderConstants(shader)))) = buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB;
            inputRectHardClampLTRB(baseConstants(borderConstants(shader))) = buffer.borderConstants_baseConstants_inputRectHardClampLTRB;
            matrixRow1(transformConstants(shader)) = buffer.transformConstants_matrixRow1;
            matrixRow2(transformConstants(shader)) = buffer.transformConstants_matrixRow2;
            matrixRow3(transformConstants(shader)) = buffer.transformConstants_matrixRow3;
            unitOffset(multisample4xConstants(shader)) = buffer.multisample4xConstants_unitOffset;

            return shader;
        }
    }
}
