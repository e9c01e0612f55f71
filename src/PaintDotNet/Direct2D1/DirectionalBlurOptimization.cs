namespace PaintDotNet.Direct2D1;

/// <summary>
/// The trade between speed and quality of the directional blur effect; the values are those of <c>D2D1_DIRECTIONALBLUR_OPTIMIZATION</c>.
/// </summary>
public enum DirectionalBlurOptimization
{
    Speed = 0,
    Balanced = 1,
    Quality = 2,
}
