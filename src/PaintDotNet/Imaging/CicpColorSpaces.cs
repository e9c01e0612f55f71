namespace PaintDotNet.Imaging;

/// <summary>
/// Provides standard CICP color space definitions.
/// </summary>
/// <remarks>
/// All standard definitions have identity matrix and full range.
/// </remarks>
public static class CicpColorSpaces
{
    /// <summary>
    /// Gets the sRGB color space (IEC 61966-2-1).
    /// </summary>
    public static CicpColorSpace Srgb
    {
        // A new value is built on each access; being a readonly struct, callers can't alter shared
        // state through it.
        get
        {
            return new CicpColorSpace(
                CicpColorPrimaries.Bt709,
                CicpTransferCharacteristics.Srgb,
                CicpMatrixCoefficients.Identity,
                CicpVideoFullRangeFlag.Full);
        }
    }

    /// <summary>
    /// Gets the BT.709 color space with linear transfer characteristics
    /// (commonly known as scRGB).
    /// </summary>
    public static CicpColorSpace ScRgb
    {
        get
        {
            return new CicpColorSpace(
               CicpColorPrimaries.Bt709,
               CicpTransferCharacteristics.Linear,
               CicpMatrixCoefficients.Identity,
               CicpVideoFullRangeFlag.Full);
        }
    }

    /// <summary>
    /// Gets the Display P3 color space (SMPTE RP 432-1 with sRGB transfer).
    /// </summary>
    public static CicpColorSpace DisplayP3
    {
        get
        {
            return new CicpColorSpace(
               CicpColorPrimaries.Smpte432,
               CicpTransferCharacteristics.Srgb,
               CicpMatrixCoefficients.Identity,
               CicpVideoFullRangeFlag.Full);
        }
    }

    /// <summary>
    /// Gets the Display P3 color space with linear transfer characteristics.
    /// </summary>
    internal static CicpColorSpace DisplayP3Linear
    {
        get
        {
            // Smpte432 primaries with a linear transfer; TryGetKnownColorSpace has no mapping for
            // this pair and returns false.
            return new CicpColorSpace(
               CicpColorPrimaries.Smpte432,
               CicpTransferCharacteristics.Linear,
               CicpMatrixCoefficients.Identity,
               CicpVideoFullRangeFlag.Full);
        }
    }


    /// <summary>
    /// Gets the DCI-P3 color space with linear transfer characteristics.
    /// </summary>
    internal static CicpColorSpace DciP3Linear
    {
        get
        {
            // Smpte431 carries the DCI white point, so this differs from DisplayP3Linear only in
            // its white point.
            return new CicpColorSpace(
               CicpColorPrimaries.Smpte431,
               CicpTransferCharacteristics.Linear,
               CicpMatrixCoefficients.Identity,
               CicpVideoFullRangeFlag.Full);
        }
    }

    /// <summary>
    /// Gets the Rec. 2020 color space with standard Rec. 2020 opto-electronic transfer characteristics.
    /// </summary>
    public static CicpColorSpace Rec2020
    {
        get
        {
            // Uses the BT.2020 10-bit transfer, which TryGetKnownColorSpace maps back to Rec2020.
            return new CicpColorSpace(
               CicpColorPrimaries.Bt2020,
               CicpTransferCharacteristics.Bt2020_10,
               CicpMatrixCoefficients.Identity,
               CicpVideoFullRangeFlag.Full);
        }
    }

    /// <summary>
    /// Gets the Rec. 2020 color space with linear transfer characteristics.
    /// </summary>
    internal static CicpColorSpace Rec2020Linear
    {
        get
        {
            return new CicpColorSpace(
               CicpColorPrimaries.Bt2020,
               CicpTransferCharacteristics.Linear,
               CicpMatrixCoefficients.Identity,
               CicpVideoFullRangeFlag.Full);
        }
    }
}
