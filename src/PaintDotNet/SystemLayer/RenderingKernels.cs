/*
 * Exposes managed entry points for per-pixel blend kernels implemented in native code, as one
 * group of four overloads per blend mode. Each overload forwards its pointers, length and optional
 * opacity unchanged to a matching PdnNativeMethods export. Overloads with one input pass dst and
 * src, and those with two inputs pass dst, lhs and rhs. The static constructor hands the native
 * side a lookup table from FastDivisionHelpers before any kernel in this class can run.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.SystemLayer
{
    internal static class RenderingKernels
    {
        /// <summary>
        /// The runtime runs this before the first call to any kernel here, so the table is
        /// registered ahead of every blend; the size is passed in bytes, e.g. 256 uint entries
        /// become 1024 bytes.
        /// </summary>
        static unsafe RenderingKernels()
        {
            PdnNativeMethods.SetMasTable(FastDivisionHelpers.MasTablePtr, FastDivisionHelpers.MasTableLength * sizeof(uint));
        }

        #region Normal
        /// <summary>
        /// Inlined into callers so the wrapper adds no managed frame beyond the native call; dst,
        /// src and length go through with no managed check of the pointers or the count.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NormalBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Normal_DstSrc(dst, src, length);
        }

        /// <summary>
        /// The three-pointer form goes to a separate native export from the two-pointer form,
        /// passing lhs and rhs in that order after dst.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NormalBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Normal_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// srcOpacity is forwarded as a plain int after length, with no range check on the managed
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NormalBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Normal_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        /// <summary>
        /// The opacity argument is named for rhs here and is passed last, after length.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NormalBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Normal_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Multiply
        /// <summary>
        /// The Multiply group repeats the Normal argument shapes, with each overload routed to its
        /// BlendKernel_Multiply export.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void MultiplyBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Multiply_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void MultiplyBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Multiply_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Multiply opacity forms pass srcOpacity or rhsOpacity as the final argument, unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void MultiplyBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Multiply_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void MultiplyBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Multiply_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Additive
        /// <summary>
        /// The Additive group routes the same four shapes to the BlendKernel_Additive exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void AdditiveBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Additive_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void AdditiveBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Additive_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Additive WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void AdditiveBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Additive_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void AdditiveBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Additive_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region ColorBurn
        /// <summary>
        /// The ColorBurn group routes the same four shapes to the BlendKernel_ColorBurn exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorBurnBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_ColorBurn_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorBurnBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_ColorBurn_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the ColorBurn WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorBurnBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_ColorBurn_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorBurnBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_ColorBurn_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region ColorDodge
        /// <summary>
        /// The ColorDodge group routes the same four shapes to the BlendKernel_ColorDodge exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorDodgeBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_ColorDodge_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorDodgeBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_ColorDodge_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the ColorDodge WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorDodgeBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_ColorDodge_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ColorDodgeBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_ColorDodge_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Reflect
        /// <summary>
        /// The Reflect group routes the same four shapes to the BlendKernel_Reflect exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ReflectBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Reflect_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ReflectBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Reflect_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Reflect WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ReflectBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Reflect_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ReflectBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Reflect_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Glow
        /// <summary>
        /// The Glow group routes the same four shapes to the BlendKernel_Glow exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void GlowBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Glow_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void GlowBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Glow_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Glow WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void GlowBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Glow_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void GlowBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Glow_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Overlay
        /// <summary>
        /// The Overlay group routes the same four shapes to the BlendKernel_Overlay exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void OverlayBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Overlay_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void OverlayBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Overlay_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Overlay WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void OverlayBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Overlay_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void OverlayBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Overlay_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Difference
        /// <summary>
        /// The Difference group routes the same four shapes to the BlendKernel_Difference exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DifferenceBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Difference_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DifferenceBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Difference_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Difference WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DifferenceBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Difference_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DifferenceBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Difference_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Negation
        /// <summary>
        /// The Negation group routes the same four shapes to the BlendKernel_Negation exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NegationBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Negation_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NegationBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Negation_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Negation WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NegationBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Negation_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void NegationBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Negation_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Lighten
        /// <summary>
        /// The Lighten group routes the same four shapes to the BlendKernel_Lighten exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void LightenBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Lighten_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void LightenBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Lighten_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Lighten WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void LightenBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Lighten_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void LightenBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Lighten_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Darken
        /// <summary>
        /// The Darken group routes the same four shapes to the BlendKernel_Darken exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DarkenBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Darken_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DarkenBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Darken_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Darken WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DarkenBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Darken_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void DarkenBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Darken_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Screen
        /// <summary>
        /// The Screen group routes the same four shapes to the BlendKernel_Screen exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ScreenBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Screen_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ScreenBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Screen_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Screen WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ScreenBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Screen_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ScreenBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Screen_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion

        #region Xor
        /// <summary>
        /// The Xor group routes the same four shapes to the BlendKernel_Xor exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void XorBlend(uint* dst, uint* src, int length)
        {
            PdnNativeMethods.BlendKernel_Xor_DstSrc(dst, src, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void XorBlend(uint* dst, uint* lhs, uint* rhs, int length)
        {
            PdnNativeMethods.BlendKernel_Xor_DstLhsRhs(dst, lhs, rhs, length);
        }

        /// <summary>
        /// Opacity is forwarded unchanged to the Xor WithOpacity exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void XorBlend(uint* dst, uint* src, int length, int srcOpacity)
        {
            PdnNativeMethods.BlendKernel_Xor_DstSrc_WithOpacity(dst, src, length, srcOpacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void XorBlend(uint* dst, uint* lhs, uint* rhs, int length, int rhsOpacity)
        {
            PdnNativeMethods.BlendKernel_Xor_DstLhsRhs_WithOpacity(dst, lhs, rhs, length, rhsOpacity);
        }
        #endregion
    }
}
