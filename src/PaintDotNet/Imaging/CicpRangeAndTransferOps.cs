using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging
{
    internal sealed partial class NarrowRangeToFullRangeBitmapSource
    {
        /// <summary>
        /// Narrow ("video") range to full range on the colour channels: the nominal black level
        /// 16/255 goes to 0 and the nominal white level 235/255 to 1, that is (v - 16/255) * 255/219.
        /// Alpha is kept as it is.
        /// </summary>
        private readonly struct ExpandRangeOp
            : IUnaryOperatorVector4F32<ExpandRangeOp>
        {
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
            {
                TVector4F32 expanded = TVector4Ops.Multiply(
                    TVector4Ops.Subtract(input, TVector4Ops.Create(16.0f / 255.0f)),
                    TVector4Ops.Create(255.0f / 219.0f));
                return TVector4Ops.ConditionalSelect(TVector4Ops.Create(-1, -1, -1, 0), expanded, input);
            }
        }
    }
}

namespace PaintDotNet.Imaging
{
    internal sealed partial class PQToLinearBitmapSource
    {
        /// <summary>
        /// The PQ (SMPTE ST 2084) decoding curve on the colour channels, from signal to linear light
        /// where 1.0 is 10000 nits, then scaled by the second input (the factor to SDR white = 1.0).
        /// Alpha is kept as it is.
        /// </summary>
        private readonly struct DecodeAndScaleOp
            : IBinaryOperatorVector4F32<DecodeAndScaleOp>
        {
            private const float M1 = 2610.0f / 16384.0f;
            private const float M2 = 2523.0f / 4096.0f * 128.0f;
            private const float C1 = 3424.0f / 4096.0f;
            private const float C2 = 2413.0f / 4096.0f * 32.0f;
            private const float C3 = 2392.0f / 4096.0f * 32.0f;

            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input, TVector4F32 scale)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
            {
                TVector4F32 signal = TVector4Ops.Max(input, TVector4Ops.ZeroF32);
                TVector4F32 np = TVector4Ops.Pow(signal, TVector4Ops.Create(1.0f / M2));
                TVector4F32 numerator = TVector4Ops.Max(TVector4Ops.Subtract(np, TVector4Ops.Create(C1)), TVector4Ops.ZeroF32);
                TVector4F32 denominator = TVector4Ops.Subtract(TVector4Ops.Create(C2), TVector4Ops.Multiply(TVector4Ops.Create(C3), np));
                TVector4F32 linear = TVector4Ops.Pow(TVector4Ops.Divide(numerator, denominator), TVector4Ops.Create(1.0f / M1));
                TVector4F32 scaled = TVector4Ops.Multiply(linear, scale);
                return TVector4Ops.ConditionalSelect(TVector4Ops.Create(-1, -1, -1, 0), scaled, input);
            }
        }
    }
}
