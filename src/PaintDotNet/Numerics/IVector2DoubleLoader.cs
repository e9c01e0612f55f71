/*
 * Static contract for reading unmanaged TSource data as double vectors: one value through
 * ConvertToVector128, or through a pointer into 128-, 256- or 512-bit vectors.
 */
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    internal interface IVector2DoubleLoader<TSource>
        where TSource : unmanaged
    {
        static abstract bool IsIdentity { get; }

        static abstract Vector128<double> ConvertToVector128(TSource value);

        static abstract unsafe Vector128<double> LoadVector128(TSource* p);

        static abstract unsafe Vector256<double> LoadVector256(TSource* p);

        static abstract unsafe Vector512<double> LoadVector512(TSource* p);
    }
}
