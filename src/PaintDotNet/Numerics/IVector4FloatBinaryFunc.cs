/*
 * Defines an operation that combines two float vectors of the same width, with one overload each
 * for 128-, 256- and 512-bit widths. Its two nested readonly structs each return one operand
 * unchanged and ignore the other, and they hold no fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal interface IVector4FloatBinaryFunc
{
    /// <summary>
    /// Each Vector128&lt;float&gt; holds four floats.
    /// </summary>
    Vector128<float> Invoke(Vector128<float> left, Vector128<float> right);

    Vector256<float> Invoke(Vector256<float> left, Vector256<float> right);

    Vector512<float> Invoke(Vector512<float> left, Vector512<float> right);

    /// <summary>
    /// Returns left at every width and ignores right.
    /// </summary>
    public readonly struct IdentityLeft : IVector4FloatBinaryFunc
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector128<float> Invoke(Vector128<float> left, Vector128<float> right) => left;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector256<float> Invoke(Vector256<float> left, Vector256<float> right) => left;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector512<float> Invoke(Vector512<float> left, Vector512<float> right) => left;
    }

    /// <summary>
    /// Returns right at every width and ignores left, mirroring IdentityLeft.
    /// </summary>
    public readonly struct IdentityRight : IVector4FloatBinaryFunc
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector128<float> Invoke(Vector128<float> left, Vector128<float> right) => right;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector256<float> Invoke(Vector256<float> left, Vector256<float> right) => right;
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector512<float> Invoke(Vector512<float> left, Vector512<float> right) => right;
    }
}
