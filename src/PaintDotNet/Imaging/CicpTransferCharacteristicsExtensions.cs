/*
 * Sorts CICP transfer characteristics into two groups that do not overlap. PQ and HLG are the only
 * values reported as having a decode kernel or as HDR. They fall to the default case of
 * TryGetCurve. Every value that TryGetCurve maps to an ICC parametric curve returns false from
 * both predicates.
 */
namespace PaintDotNet.Imaging;

internal static class CicpTransferCharacteristicsExtensions
{
    /// <summary>
    /// True only for PQ and HLG. Neither can be expressed by TryGetCurve, so they need per-pixel
    /// decoding instead of a synthesized profile.
    /// </summary>
    public static bool HasDecodeKernel(this CicpTransferCharacteristics transfer)
    {
        return transfer == CicpTransferCharacteristics.SmpteSt2084PQ || transfer == CicpTransferCharacteristics.AribStdB67Hlg;
    }

    /// <summary>
    /// Covers the same two values as HasDecodeKernel. Any other value, Unspecified included,
    /// returns false, so false means not known to be HDR rather than proven SDR.
    /// </summary>
    public static bool IsDefinitelyHdr(this CicpTransferCharacteristics transfer)
    {
        return transfer == CicpTransferCharacteristics.SmpteSt2084PQ || transfer == CicpTransferCharacteristics.AribStdB67Hlg;
    }

    /// <summary>
    /// Tries to get the ICC parametric curve that applies the defined transfer characteristics' color component
    /// transfer function.
    /// </summary>
    public static bool TryGetCurve(this CicpTransferCharacteristics transfer, out IccParametricCurve result)
    {
        switch (transfer)
        {
            // Bt709 and Bt601 are the same curves.
            // Bt2020TenBit and TwelveBit are the same curves.
            case CicpTransferCharacteristics.Bt709:
            // These four values share one parameter set, so an ICC profile synthesized for any of
            // them is identical.
            case CicpTransferCharacteristics.Bt601:
            case CicpTransferCharacteristics.Bt2020TenBit:
            case CicpTransferCharacteristics.Bt2020TwelveBit:
                result = IccParametricCurve.Piecewise(2.2222222222222223, 0.9099181073703367, 0.09008189262966333, 0.2222222222222222, 0.081);
                return true;

            case CicpTransferCharacteristics.Smpte240M:
                result = IccParametricCurve.Piecewise(2.22222222222222222222, 0.899685110211426, 0.100314889788574, 1.0 / 4.0, 0.0912);
                return true;

            case CicpTransferCharacteristics.Srgb:
                result = IccParametricCurve.Piecewise(2.4, 0.9478672985781991, 0.05213270142180095, 0.07739938080495357, 0.04045);
                return true;

            case CicpTransferCharacteristics.Gamma22:
                result = IccParametricCurve.Gamma(2.2);
                return true;

            case CicpTransferCharacteristics.Gamma28:
                result = IccParametricCurve.Gamma(2.8);
                return true;

            case CicpTransferCharacteristics.Linear:
                // A gamma of 1 maps each input to itself, so linear data passes through unchanged.
                result = IccParametricCurve.Gamma(1);
                return true;

            // Any value without a case here, PQ and HLG among them, gives a default curve and
            // false, so callers must check the return before using result.
            default:
                result = default;
                return false;
        }
    }
}
