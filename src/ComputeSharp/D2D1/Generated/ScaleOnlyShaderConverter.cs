using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal static class ScaleOnlyShaderConverter
    {
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "borderConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants borderConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample16xDrawTransform.ScaleOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "baseConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "inputRectLTRB")]
        private static extern ref global::ComputeSharp.Int4 inputRectLTRB(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "transformConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants transformConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample16xDrawTransform.ScaleOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "scale")]
        private static extern ref global::ComputeSharp.Float2 scale(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "multisample16xConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants multisample16xConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample16xDrawTransform.ScaleOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset0")]
        private static extern ref global::ComputeSharp.Float2 offset0(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset1")]
        private static extern ref global::ComputeSharp.Float2 offset1(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset2")]
        private static extern ref global::ComputeSharp.Float2 offset2(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset3")]
        private static extern ref global::ComputeSharp.Float2 offset3(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset4")]
        private static extern ref global::ComputeSharp.Float2 offset4(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset5")]
        private static extern ref global::ComputeSharp.Float2 offset5(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset6")]
        private static extern ref global::ComputeSharp.Float2 offset6(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset7")]
        private static extern ref global::ComputeSharp.Float2 offset7(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset8")]
        private static extern ref global::ComputeSharp.Float2 offset8(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset9")]
        private static extern ref global::ComputeSharp.Float2 offset9(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset10")]
        private static extern ref global::ComputeSharp.Float2 offset10(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset11")]
        private static extern ref global::ComputeSharp.Float2 offset11(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset12")]
        private static extern ref global::ComputeSharp.Float2 offset12(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset13")]
        private static extern ref global::ComputeSharp.Float2 offset13(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset14")]
        private static extern ref global::ComputeSharp.Float2 offset14(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "offset15")]
        private static extern ref global::ComputeSharp.Float2 offset15(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static void FromManaged(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample16xDrawTransform.ScaleOnlySoftBorderShader shader, out global::ComputeSharp.D2D1.Generated.BorderMultisample16xScaleBuffer buffer)
        {
            buffer.borderConstants_baseConstants_inputRectLTRB = inputRectLTRB(in baseConstants(in borderConstants(in shader)));
            buffer.transformConstants_scale = scale(in transformConstants(in shader));
            buffer.multisample16xConstants_offset0 = offset0(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset1 = offset1(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset2 = offset2(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset3 = offset3(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset4 = offset4(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset5 = offset5(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset6 = offset6(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset7 = offset7(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset8 = offset8(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset9 = offset9(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset10 = offset10(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset11 = offset11(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset12 = offset12(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset13 = offset13(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset14 = offset14(in multisample16xConstants(in shader));
            buffer.multisample16xConstants_offset15 = offset15(in multisample16xConstants(in shader));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample16xDrawTransform.ScaleOnlySoftBorderShader ToManaged(in global::ComputeSharp.D2D1.Generated.BorderMultisample16xScaleBuffer buffer)
        {
            Unsafe.SkipInit(out global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample16xDrawTransform.ScaleOnlySoftBorderShader shader);

            inputRectLTRB(in baseConstants(in borderConstants(shader))) = buffer.borderConstants_baseConstants_inputRectLTRB;
            scale(in transformConstants(shader)) = buffer.transformConstants_scale;
            offset0(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset0;
            offset1(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset1;
            offset2(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset2;
            offset3(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset3;
            offset4(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset4;
            offset5(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset5;
            offset6(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset6;
            offset7(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset7;
            offset8(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset8;
            offset9(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset9;
            offset10(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset10;
            offset11(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset11;
            offset12(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset12;
            offset13(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset13;
            offset14(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset14;
            offset15(in multisample16xConstants(shader)) = buffer.multisample16xConstants_offset15;

            return shader;
        }
    }
}
