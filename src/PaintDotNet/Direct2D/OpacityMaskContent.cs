namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies rendering options for bitmaps used as opacity masks.
    /// </summary>
    public enum OpacityMaskContent
    {
        /// <summary>
        /// Renders a bitmap as if parts are colored using shades of gray, as per gray-scale anti-aliasing.
        /// </summary>
        Graphics = 0,

        /// <summary>
        /// Renders a bitmap as if parts are colored using shades of red, green and blue, as per
        /// cleartype anti-aliasing.
        /// </summary>
        TextNatural = 1,

        /// <summary>
        /// Renders a bitmap as if parts are colored using shades of red, green and blue, but at
        /// 1-pixel intervals, as per gdi-compatible cleartype anti-aliasing.
        /// </summary>
        TextGdiCompatible = 2,
    }
}
