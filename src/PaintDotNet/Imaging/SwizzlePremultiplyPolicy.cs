/*
 * Supplies six empty structs whose static properties answer three fixed questions about pixel
 * output: whether to swap the first and third channels, whether to premultiply, and whether to
 * unpremultiply. The members are static and each struct implements ISwizzlePremultiplyPolicy over
 * itself, so code that is generic over the policy type can read them without an instance. None of
 * the six policies sets both premultiply and unpremultiply.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal static class SwizzlePremultiplyPolicy
    {
        /// <summary>
        /// Keeps channel order and alpha unchanged.
        /// </summary>
        public readonly struct None : ISwizzlePremultiplyPolicy<None>
        {
            /// <summary>
            /// AggressiveInlining asks the JIT to inline the getter, which exposes the constant at
            /// the call site.
            /// </summary>
            public static bool SwizzleXyzwToZyxw { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }

            public static bool PremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }

            public static bool UnPremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }
        }

        /// <summary>
        /// Reorders XYZW to ZYXW, so B,G,R,A becomes R,G,B,A, and leaves alpha untouched.
        /// </summary>
        public readonly struct Swizzled : ISwizzlePremultiplyPolicy<Swizzled>
        {
            public static bool SwizzleXyzwToZyxw { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true; }

            public static bool PremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }

            public static bool UnPremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }
        }

        /// <summary>
        /// Premultiplies the output and keeps the channel order.
        /// </summary>
        public readonly struct Premultiplied : ISwizzlePremultiplyPolicy<Premultiplied>
        {
            public static bool SwizzleXyzwToZyxw { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }

            public static bool PremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true; }

            public static bool UnPremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }
        }

        /// <summary>
        /// Unpremultiplies the output and keeps the channel order.
        /// </summary>
        public readonly struct UnPremultiplied : ISwizzlePremultiplyPolicy<UnPremultiplied>
        {
            public static bool SwizzleXyzwToZyxw { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }

            public static bool PremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }

            public static bool UnPremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true; }
        }

        /// <summary>
        /// Swaps the first and third channels and also premultiplies the output.
        /// </summary>
        public readonly struct SwizzledAndPremultiplied : ISwizzlePremultiplyPolicy<SwizzledAndPremultiplied>
        {
            public static bool SwizzleXyzwToZyxw { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true; }

            public static bool PremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true; }

            public static bool UnPremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }
        }

        /// <summary>
        /// Swaps the first and third channels and also unpremultiplies the output.
        /// </summary>
        public readonly struct SwizzledAndUnPremultiplied : ISwizzlePremultiplyPolicy<SwizzledAndUnPremultiplied>
        {
            public static bool SwizzleXyzwToZyxw { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true; }

            public static bool PremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => false; }

            public static bool UnPremultiplyOutput { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => true; }
        }
    }
}
