namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <c>D2D1_INK_NIB_SHAPE</c>.
/// </summary>
public enum InkNibShape
{
    /// <summary>
    /// The values match the native enumeration, so conversion is a direct cast.
    /// </summary>
    Round = 0,
    Square = 1,
}
