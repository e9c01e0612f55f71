namespace PaintDotNet.Direct2D1;

/// <summary>
/// The precision of the colour management effect; the values are those of <c>D2D1_COLORMANAGEMENT_QUALITY</c>.
/// </summary>
public enum ColorManagementQuality
{
    Proof = 0,
    Normal = 1,
    Best = 2,
}
