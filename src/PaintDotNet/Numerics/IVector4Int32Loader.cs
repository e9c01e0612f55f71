/*
 * Static contract for reading unmanaged TSource data as int vectors: one value through
 * ConvertToVector128, or through a pointer into 128-, 256- or 512-bit vectors.
 */
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    internal interface IVector4Int32Loader<TSource>
        where TSource : unmanaged
    {
        static abstract bool IsIdentity { get; }

        static abstract Vector128<int> ConvertToVector128(TSource value);

        static abstract unsafe Vector128<int> LoadVector128(TSource* p);

        static abstract unsafe Vector256<int> LoadVector256(TSource* p);

        static abstract unsafe Vector512<int> LoadVector512(TSource* p);
    }
}
