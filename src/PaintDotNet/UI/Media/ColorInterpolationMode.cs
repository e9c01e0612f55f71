namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Defines the color space used when interpolating between colors.
    /// </summary>
    public enum ColorInterpolationMode
    {
        /// <summary>
        /// The colors are interpolated in the gamma-encoded color space.
        /// </summary>
        SRgbLinearInterpolation = 0,

        /// <summary>
        /// The colors are interpolated in the linear gamma color space. This
        /// produces a smoother blend between the colors than 
        /// gamma-interpolation does.
        /// </summary>
        ScRgbLinearInterpolation = 1
    }
}
