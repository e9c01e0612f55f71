/*
 * Color math helpers for ComputeSharp shaders: luma and luminance weighting, the sRGB transfer
 * function in both directions, and CIE L* helpers. Each transfer function has a scalar form that
 * branches and a Float3 form that computes both segments for every component, then picks one with
 * 0/1 masks. CieLabF and CieLabFInverse share the two constants below, and GetNormalizedCieLStar
 * builds on CieLabF.
 */
using ComputeSharp;

namespace PaintDotNet.Effects.Gpu
{
    internal static class HlslHelpers
    {
        /// <summary>
        /// CIE epsilon (about 0.008856) and kappa (about 903.3), the bounds of the linear and
        /// cube-root segments of the L* curve.
        /// </summary>
        private const float cieLabEpsilon = 216f / 24389f;
        private const float cieLabKappa = 24389f / 27f;

        public static float GetSrgbLuma(Float3 srgbColor)
        {
            // Weights for gamma-encoded input; they sum to 1, so white (1,1,1) gives exactly 1.
            const float cr = 0.299f;
            const float cg = 0.587f;
            const float cb = 0.114f;
            return Hlsl.Dot(srgbColor, new Float3(cr, cg, cb));
        }

        public static float GetLinearLuminance(Float3 linearColor)
        {
            // Weights for linear-light input; they also sum to 1, so white maps to a luminance of
            // 1.
            const float csr = 0.2126f;
            const float csg = 0.7152f;
            const float csb = 0.0722f;
            return Hlsl.Dot(linearColor, new Float3(csr, csg, csb));
        }

        public static float LinearToSrgb(float linearLevel)
        {
            const float linearScalar = 12.92f;
            const float gamma = 2.4f;
            const float gammaScalar = 1.055f;
            const float gammaOffset = 0.055f;

            float srgb;

            // Below the threshold the curve is a straight line; above it a power curve, e.g. 0.5
            // gives 1.055 * 0.5^(1/2.4) - 0.055 ≈ 0.735.
            if (linearLevel <= 0.0031308f)
            {
                srgb = linearScalar * linearLevel;
            }
            else
            {
                srgb = gammaScalar * Hlsl.Pow(Hlsl.Max(linearLevel, 0.0f), 1.0f / gamma) - gammaOffset;
            }

            return srgb;
        }

        public static Float3 LinearToSrgb(Float3 linearLevel)
        {
            const float linearScalar = 12.92f;
            const float gamma = 2.4f;
            const float gammaScalar = 1.055f;
            const float gammaOffset = 0.055f;

            var linearSegment = linearScalar * linearLevel;
            // The Max keeps Pow off negative inputs for components that take the linear segment;
            // without it Pow yields NaN, and NaN times a 0 mask is still NaN.
            var gammaSegment = gammaScalar * Hlsl.Pow(Hlsl.Max(linearLevel, 0.0f), 1.0f / gamma) - gammaOffset;

            // The comparison is per component, so each component gets exactly one mask of 1 and
            // the other of 0, choosing its segment without branching.
            var condition = linearLevel <= 0.0031308f;
            var selectedLinear = Hlsl.BoolToFloat(condition);
            var selectedGamma = Hlsl.BoolToFloat(!condition);
            var srgb = linearSegment * selectedLinear + gammaSegment * selectedGamma;

            return srgb;
        }

        public static float SrgbToLinear(float srgbLevel)
        {
            const float linearScalar = 12.92f;
            const float gamma = 2.4f;
            const float gammaScalar = 1.055f;
            const float gammaOffset = 0.055f;
            const float linearSegment = 1.0f / linearScalar;
            const float gammaSegment = 1.0f / gammaScalar;

            // Inverse of LinearToSrgb with threshold 0.04045; e.g. 0.5 gives ((0.5 + 0.055) /
            // 1.055)^2.4 ≈ 0.214.
            var linear = (srgbLevel <= 0.04045f)
                ? srgbLevel * linearSegment
                : Hlsl.Pow(Hlsl.Max((srgbLevel + gammaOffset) * gammaSegment, 0.0f), gamma);

            return linear;
        }

        public static Float3 SrgbToLinear(Float3 srgbLevel)
        {
            const float linearScalar = 12.92f;
            const float gamma = 2.4f;
            const float gammaScalar = 1.055f;
            const float gammaOffset = 0.055f;
            const float linearSegment = 1.0f / linearScalar;
            const float gammaSegment = 1.0f / gammaScalar;

            var linearSegment2 = srgbLevel * linearSegment;
            // As in LinearToSrgb, Max keeps NaN out of the component that the mask discards.
            var gammaSegment2 = Hlsl.Pow(Hlsl.Max((srgbLevel + gammaOffset) * gammaSegment, 0.0f), gamma);

            var condition = srgbLevel <= 0.04045f;
            var selectedLinear = Hlsl.BoolToFloat(condition);
            var selectedGamma = Hlsl.BoolToFloat(!condition);
            var linear = linearSegment2 * selectedLinear + gammaSegment2 * selectedGamma;

            return linear;
        }

        public static float CieLabF(float ratio)
        {
            float f;

            // Ratios above epsilon take the cube root (1 gives 1); smaller ones use the linear
            // segment, which meets the cube root near epsilon.
            if (ratio > cieLabEpsilon)
            {
                f = Hlsl.Pow(Hlsl.Max(ratio, cieLabEpsilon), 1.0f / 3.0f);
            }
            else
            {
                f = ((cieLabKappa * ratio + 16.0f) * (1.0f / 116.0f));
            }

            return f;
        }

        public static float CieLabFInverse(float f)
        {
            var cubed = f * f * f;

            // Cubing undoes the cube root; when the cube is at or below epsilon the linear segment
            // of CieLabF is inverted instead.
            if (cubed > cieLabEpsilon)
            {
                return cubed;
            }
            else
            {
                return (f * 116.0f - 16.0f) / cieLabKappa;
            }
        }

        public static float GetNormalizedCieLStar(float luminance)
        {
            var f = CieLabF(luminance);
            // L* spans 0..100 for luminance 0..1 and is scaled to 0..1 and saturated; e.g. 0.18
            // gives f ≈ 0.565, L* ≈ 49.5, result ≈ 0.495, and 0 gives f = 16/116, result 0.
            var cieLstar = 116.0f * f - 16.0f;
            return Hlsl.Saturate((cieLstar) * 0.01f);
        }
    }
}
