/*
 * Static contract for reading unmanaged TSource data as float vectors: one value through
 * ConvertToVector128, or through a pointer into 128-, 256- or 512-bit vectors.
 */
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    internal interface IVector4FloatLoader<TSource>
        where TSource : unmanaged
    {
        static abstract bool IsIdentity { get; }

        static abstract Vector128<float> ConvertToVector128(TSource value);

        static abstract unsafe Vector128<float> LoadVector128(TSource* p);

        static abstract unsafe Vector256<float> LoadVector256(TSource* p);

        static abstract unsafe Vector512<float> LoadVector512(TSource* p);
    }
}
