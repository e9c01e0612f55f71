/*
 * Carries a minimum, a maximum and a step as an immutable value, and record-struct equality
 * compares all three.
 */
namespace PaintDotNet.Imaging;

public record struct KelvinRangeInfo
{
    private readonly int minKelvinTemp;
    private readonly int maxKelvinTemp;
    private readonly int kelvinTempStepValue;

    /// <summary>
    /// The constructor is internal, so outside code gets populated instances only from this
    /// assembly, and default gives all zeros.
    /// </summary>
    internal KelvinRangeInfo(
        int minKelvinTemp,
        int maxKelvinTemp,
        int kelvinTempStepValue)
    {
        this.minKelvinTemp = minKelvinTemp;
        this.maxKelvinTemp = maxKelvinTemp;
        this.kelvinTempStepValue = kelvinTempStepValue;
    }

    public readonly int MinKelvinTemp => this.minKelvinTemp;

    public readonly int MaxKelvinTemp => this.maxKelvinTemp;

    public readonly int KelvinTempStepValue => this.kelvinTempStepValue;
}
