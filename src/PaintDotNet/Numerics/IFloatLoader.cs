using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// Loads values of <typeparamref name="TSource"/> as floats: one, two (in the low half of a
    /// 128-bit vector, the rest unspecified), four, eight or sixteen at a time.
    /// </summary>
    internal interface IFloatLoader<TSource>
        where TSource : unmanaged
    {
        /// <summary>True when the source is already float, so that loading is a plain read.</summary>
        static abstract bool IsIdentity { get; }

        static abstract unsafe float Load1(TSource* p);

        static abstract unsafe Vector128<float> Load2Unsafe(TSource* p);

        static abstract unsafe Vector128<float> Load4(TSource* p);

        static abstract unsafe Vector256<float> Load8(TSource* p);

        static abstract unsafe Vector512<float> Load16(TSource* p);
    }
}
