using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

// The per-pixel rules behind Xyzw128ToZyxw128 and Xyzw128FloatToXyzw32, chosen by their policies:
// first the alpha operation (premultiply: x, y and z times w; un-premultiply: divided by w, zero
// where w is zero), then the swizzle that swaps x and z (RGBA <-> BGRA); w stays in place.
internal static partial class Operators
{
    public readonly partial struct Xyzw128ToZyxw128
    {
        /// <summary>Swaps x and z of each four-int pixel.</summary>
        internal readonly struct ImplInt32
            : IUnaryOperatorVector4I32<ImplInt32>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
                => TVector4Ops.ShuffleXyzwToZyxw(input);
        }

        internal readonly struct ImplFloat<TPolicy>
            : IUnaryOperatorVector4F32<ImplFloat<TPolicy>>
            where TPolicy : IPolicy<TPolicy>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input)
                where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
            {
                TVector4F32 result = TPolicy.AlphaOperation switch
                {
                    AlphaOperation.Premultiply => TVector4Ops.ConvertXyzwToPxyzw(input),
                    AlphaOperation.UnPremultiply => TVector4Ops.ConvertPxyzwToXyzw(input),
                    _ => input,
                };

                return TPolicy.SwizzleXyzwToZyxw ? TVector4Ops.ShuffleXyzwToZyxw(result) : result;
            }
        }
    }

    public static partial class Xyzw128FloatToXyzw32
    {
        /// <summary>
        /// Converts each four-float pixel (each lane 0 to 1) to four normalized bytes packed into a
        /// uint, x in the lowest byte and w in the highest: lanes are clamped to [0, 1], scaled by
        /// 255 and rounded.
        /// </summary>
        internal readonly struct Impl<TPolicy>
            : IUnaryOperator<Impl<TPolicy>, Vector128<float>, uint>
            where TPolicy : IPolicy<TPolicy>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe void Invoke(uint* pOutput, Vector128<float>* pInput, int length)
            {
                for (int i = 0; i < length; ++i)
                {
                    Vector128<float> pixel = pInput[i];
                    pixel = TPolicy.AlphaOperation switch
                    {
                        AlphaOperation.Premultiply => Vector4Ops128.ConvertXyzwToPxyzw(pixel),
                        AlphaOperation.UnPremultiply => Vector4Ops128.ConvertPxyzwToXyzw(pixel),
                        _ => pixel,
                    };

                    if (TPolicy.SwizzleXyzwToZyxw)
                    {
                        pixel = Vector4Ops128.ShuffleXyzwToZyxw(pixel);
                    }

                    Vector128<int> bytes = Vector4Ops128.ConvertFloatToNormalizedByteInInt32(pixel);
                    pOutput[i] = (uint)bytes.GetElement(0)
                        | ((uint)bytes.GetElement(1) << 8)
                        | ((uint)bytes.GetElement(2) << 16)
                        | ((uint)bytes.GetElement(3) << 24);
                }
            }
        }
    }
}
