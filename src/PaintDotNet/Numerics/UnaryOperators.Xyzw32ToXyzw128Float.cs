/*
 * Describes, as types, which alpha treatment applies and whether a component swizzle applies for
 * this conversion. Generic code picks the behaviour through a type argument whose static members
 * it reads without any instance. The six policy structs cover every pairing of the three
 * AlphaOperation values with the swizzle flag on or off.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyzw32ToXyzw128Float
    {
        /// <summary>
        /// This enum is a type of its own, separate from the same-named enum nested in
        /// Xyzw128ToZyxw128, so values and policies of one cannot be passed where the other is
        /// expected.
        /// </summary>
        internal enum AlphaOperation
        {
            None,
            Premultiply,
            UnPremultiply,
        }

        /// <summary>
        /// Both members are static abstract, so a policy is read through a type parameter, as in
        /// TPolicy.SwizzleXyzwToZyxw, and no policy value is ever constructed.
        /// </summary>
        internal interface IPolicy<TSelf>
            where TSelf : IPolicy<TSelf>
        {
            public static abstract AlphaOperation AlphaOperation { get; }

            public static abstract bool SwizzleXyzwToZyxw { get; }
        }

        internal static class Policies
        {
            public readonly struct None :
                IPolicy<None>
            {
                public static AlphaOperation AlphaOperation => AlphaOperation.None;

                public static bool SwizzleXyzwToZyxw => false;
            }

            public readonly struct Swizzle :
                IPolicy<Swizzle>
            {
                public static AlphaOperation AlphaOperation => AlphaOperation.None;

                public static bool SwizzleXyzwToZyxw => true;
            }

            public readonly struct Premultiply :
                IPolicy<Premultiply>
            {
                public static AlphaOperation AlphaOperation => AlphaOperation.Premultiply;

                public static bool SwizzleXyzwToZyxw => false;
            }

            public readonly struct PremultiplyAndSwizzle :
                IPolicy<PremultiplyAndSwizzle>
            {
                public static AlphaOperation AlphaOperation => AlphaOperation.Premultiply;

                public static bool SwizzleXyzwToZyxw => true;
            }

            public readonly struct UnPremultiply :
                IPolicy<UnPremultiply>
            {
                public static AlphaOperation AlphaOperation => AlphaOperation.UnPremultiply;

                public static bool SwizzleXyzwToZyxw => false;
            }

            public readonly struct UnPremultiplyAndSwizzle :
                IPolicy<UnPremultiplyAndSwizzle>
            {
                public static AlphaOperation AlphaOperation => AlphaOperation.UnPremultiply;

                public static bool SwizzleXyzwToZyxw => true;
            }
        }
    }
}
