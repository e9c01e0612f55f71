using PaintDotNet.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging;

internal abstract partial class BinaryColorOperator
{
    /// <summary>
    /// Blends <paramref name="length"/> pixels whose lower and upper layers are stored in other
    /// formats: each is read as four floats through its loader, and the result of
    /// <see cref="Apply(Vector128{float}, Vector128{float})"/> is written to the output. Operators
    /// with a vectorized form override this.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected virtual unsafe void Apply<TDst, TDstLoader, TSource, TSourceLoader>(
        Vector128<float>* pOutput,
        TDst* pDst,
        TSource* pSrc,
        nint length)
        where TDst : unmanaged
        where TDstLoader : struct, IVector4FloatLoader<TDst>
        where TSource : unmanaged
        where TSourceLoader : struct, IVector4FloatLoader<TSource>
    {
        for (nint i = 0; i < length; ++i)
        {
            pOutput[i] = Apply(TDstLoader.LoadVector128(pDst + i), TSourceLoader.LoadVector128(pSrc + i));
        }
    }
}
