/*
 * Declares the settings model for an operator struct that implements both the int and float
 * Vector4 statics interfaces: an alpha choice among three cases plus a swizzle flag. Each setting
 * is a static abstract member, so generic code constrained to IPolicy<TSelf> can read it from a
 * type argument without making an instance. One policy is defined here, pairing
 * un-premultiplication with the swizzle.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.Numerics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Xyzw128ToZyxw128
        : IUnaryOperatorVector4Statics<int>,
          IUnaryOperatorVector4Statics<float>
    {
        internal enum AlphaOperation
        {
            None,
            Premultiply,
            UnPremultiply,
        }

        internal interface IPolicy<TSelf>
            where TSelf : IPolicy<TSelf>
        {
            public static abstract AlphaOperation AlphaOperation { get; }

            public static abstract bool SwizzleXyzwToZyxw { get; }
        }

        internal static partial class Policies
        {
            public readonly struct UnPremultiplyAndSwizzle :
                IPolicy<UnPremultiplyAndSwizzle>
            {
                public static AlphaOperation AlphaOperation => AlphaOperation.UnPremultiply;

                public static bool SwizzleXyzwToZyxw => true;
            }
        }
    }
}
