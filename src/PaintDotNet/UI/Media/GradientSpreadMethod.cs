namespace PaintDotNet.UI.Media;

/// <summary>
/// How a gradient paints outside its start and end; the values match Direct2D's extend mode.
/// </summary>
public enum GradientSpreadMethod
{
    /// <summary>
    /// The end colors extend outward.
    /// </summary>
    Pad = 0,

    /// <summary>
    /// The gradient repeats.
    /// </summary>
    Repeat = 1,

    /// <summary>
    /// The gradient repeats, every other copy mirrored.
    /// </summary>
    Reflect = 2
}
