using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Extension methods for <see cref="CicpColorPrimaries"/>.
/// </summary>
public static class CicpColorPrimariesExtensions
{
    // Standard white points
    private static readonly Point2Double whiteD65 = new(0.3127, 0.3290);
    /// <summary>
    /// Illuminant C, used by the BT.470 System M and generic film primaries.
    /// </summary>
    private static readonly Point2Double whiteC = new(0.3100, 0.3160);
    /// <summary>
    /// DCI white point, used only by SMPTE 431; SMPTE 432 shares its primaries but uses D65.
    /// </summary>
    private static readonly Point2Double whiteDci = new(0.3140, 0.3510);

    /// <summary>
    /// Attempts to get the CIE xy chromaticity values for the color primaries.
    /// </summary>
    /// <param name="primaries">The color primaries.</param>
    /// <param name="result">
    /// Receives the RGB primaries and white point as CIE xy chromaticities
    /// if the color primaries are numerical, otherwise receives the default value.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the color primaries are a numerical color space and could
    /// successfully be converted into xy chromaticity values; <see langword="false"/>
    /// if they cannot be expressed as xy chromaticities.
    /// </returns>
    public static bool TryGetChromaticities(
        this CicpColorPrimaries primaries,
        out RgbPrimariesXY result)
    {
        // See Table 8.2 in https://www.itu.int/rec/T-REC-H.273-202407-I/en
        // Also see https://www.w3.org/TR/png-3/#color-primaries-chunk
        // https://w3c.github.io/PNG-spec/#guidance-for-converting-cicp-byte-values-into-colour-spaces

        switch (primaries)
        {
            // Each case sets red, green and blue primaries, then the white point, as CIE xy.
            case CicpColorPrimaries.Bt709:
                result = new RgbPrimariesXY(
                    new Point2Double(0.64, 0.33),
                    new Point2Double(0.30, 0.60),
                    new Point2Double(0.15, 0.06),
                    whiteD65);
                return true;

            case CicpColorPrimaries.Bt470M:
                result = new RgbPrimariesXY(
                    new Point2Double(0.67, 0.33),
                    new Point2Double(0.21, 0.71),
                    new Point2Double(0.14, 0.08),
                    whiteC);
                return true;

            case CicpColorPrimaries.Bt470Bg:
                result = new RgbPrimariesXY(
                    new Point2Double(0.64, 0.33),
                    new Point2Double(0.29, 0.60),
                    new Point2Double(0.15, 0.06),
                    whiteD65);
                return true;

            case CicpColorPrimaries.Smpte170M:
            // SMPTE 170M and 240M share identical primaries and white point, so they fall through
            // to one entry.
            case CicpColorPrimaries.Smpte240M:
                result = new RgbPrimariesXY(
                    new Point2Double(0.63, 0.34),
                    new Point2Double(0.31, 0.595),
                    new Point2Double(0.155, 0.07),
                    whiteD65);
                return true;

            case CicpColorPrimaries.GenericFilm:
                result = new RgbPrimariesXY(
                    new Point2Double(0.681, 0.319),
                    new Point2Double(0.243, 0.692),
                    new Point2Double(0.145, 0.049),
                    whiteC);
                return true;

            case CicpColorPrimaries.Bt2020:
                result = new RgbPrimariesXY(
                    new Point2Double(0.708, 0.292),
                    new Point2Double(0.170, 0.797),
                    new Point2Double(0.131, 0.046),
                    whiteD65);
                return true;

            case CicpColorPrimaries.Smpte431:
                result = new RgbPrimariesXY(
                    new Point2Double(0.680, 0.320),
                    new Point2Double(0.265, 0.690),
                    new Point2Double(0.150, 0.060),
                    whiteDci);
                return true;

            // Identical primaries to Smpte431 with a D65 white point; only the white point tells
            // the two apart.
            case CicpColorPrimaries.Smpte432:
                result = new RgbPrimariesXY(
                    new Point2Double(0.680, 0.320),
                    new Point2Double(0.265, 0.690),
                    new Point2Double(0.150, 0.060),
                    whiteD65);
                return true;

            case CicpColorPrimaries.Ebu3213:
                result = new RgbPrimariesXY(
                    new Point2Double(0.630, 0.340),
                    new Point2Double(0.295, 0.605),
                    new Point2Double(0.155, 0.077),
                    whiteD65);
                return true;

            default:
                // Unknown or non-numeric primaries give a default result and false, so callers
                // must check the return value before using it.
                result = default;
                return false;
        }
    }

    /// <summary>
    /// Gets the recommended YCbCr matrix coefficients to use with certain primaries.
    /// </summary>
    /// <param name="primaries">The source color primaries.</param>
    /// <returns>The recommended YCbCr matrix coefficients.</returns>
    /// <remarks>
    /// This is based on H.273 and AVIF recommendations.
    /// https://w3c.github.io/PNG-spec/#guidance-for-converting-cicp-byte-values-into-colour-spaces
    /// </remarks>
    public static CicpMatrixCoefficients GetYCbCrMatrixCoefficients(this CicpColorPrimaries primaries)
    {
        // Primaries without a specific mapping default to BT.709 coefficients rather than failing.
        CicpMatrixCoefficients result = primaries switch
        {
            CicpColorPrimaries.Bt709 => CicpMatrixCoefficients.Bt709,
            CicpColorPrimaries.Bt2020 => CicpMatrixCoefficients.Bt2020Ncl,
            CicpColorPrimaries.Bt470Bg or CicpColorPrimaries.Smpte170M => CicpMatrixCoefficients.Smpte170M,
            CicpColorPrimaries.Smpte240M => CicpMatrixCoefficients.Smpte240M,
            CicpColorPrimaries.Smpte431 or CicpColorPrimaries.Smpte432 => CicpMatrixCoefficients.Bt709, // DCI-P3 uses same RGB-to-YCbCr as sRGB
            _ => CicpMatrixCoefficients.Bt709
        };

        return result;
    }
}
