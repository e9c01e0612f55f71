namespace PaintDotNet.Direct2D1;

/// <summary>
/// Whether the colour management effect treats its input as premultiplied or straight alpha; the values are those of <c>D2D1_COLORMANAGEMENT_ALPHA_MODE</c>.
/// </summary>
public enum ColorManagementAlphaMode
{
    Premultiplied = 1,
    Straight = 2,
}
