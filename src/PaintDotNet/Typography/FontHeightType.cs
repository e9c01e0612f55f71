namespace PaintDotNet.Typography
{
    /// <summary>
    /// Chooses which metric a font height value refers to.
    /// </summary>
    public enum FontHeightType
    {
        TotalCellHeight, /* ascent + descent + lineGap */
        EmHeight /* aka size */
    }
}
