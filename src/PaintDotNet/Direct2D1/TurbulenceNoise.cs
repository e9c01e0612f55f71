namespace PaintDotNet.Direct2D1;

/// <summary>
/// The noise of the turbulence effect; the values are those of <c>D2D1_TURBULENCE_NOISE</c>.
/// </summary>
public enum TurbulenceNoise
{
    FractalSum = 0,
    Turbulence = 1,
}
