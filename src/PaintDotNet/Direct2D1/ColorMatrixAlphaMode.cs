namespace PaintDotNet.Direct2D1;

/// <summary>
/// Whether the colour matrix effect works on premultiplied or straight alpha; the values are those of <c>D2D1_COLORMATRIX_ALPHA_MODE</c>.
/// </summary>
public enum ColorMatrixAlphaMode
{
    Premultiplied = 1,
    Straight = 2,
}
