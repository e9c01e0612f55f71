namespace PaintDotNet.Imaging;

/// <summary>
/// SMPTE-ST2084 PQ constant values.
/// </summary>
internal static class SmpteSt2084PQConstants
{
    /// <summary>
    /// This variable is '2610 / 4096 / 4' in the spec.
    /// </summary>
    public const float M1 = 0.15930175781250f;

    /// <summary>
    /// This variable is '2523 / 4096 * 128' in the spec.
    /// </summary>
    public const float M2 = 78.84375f;

    /// <summary>
    /// This variable is '3424 / 4096'.
    /// </summary>
    public const float C1 = 0.8359375f;

    /// <summary>
    /// This variable is '2413 / 4096 * 32'.
    /// </summary>
    public const float C2 = 18.8515625f;

    /// <summary>
    /// This variable is '2392 / 4096 * 32'.
    /// </summary>
    public const float C3 = 18.6875f;

    /// <summary>
    /// PQ code value 1.0 corresponds to this luminance, in nits.
    /// </summary>
    public const float PeakLuminanceNits = 10000f;
}
