namespace PaintDotNet.UI.Media;

/// <summary>
/// How the edges of shapes are rendered: Unspecified leaves it to the parent (antialiased by
/// default), Aliased turns antialiasing off.
/// </summary>
public enum EdgeMode
{
    Unspecified,
    Aliased
}
