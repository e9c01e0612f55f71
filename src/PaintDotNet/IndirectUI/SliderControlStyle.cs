namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The style of the slider control.
    /// </summary>
    public enum SliderControlStyle
    {
        /// <summary>
        /// No special rendering.
        /// </summary>
        Default,

        /// <summary>
        /// Renders differently if the Value=Minimum=0, Maximum=360.
        /// In that case the slider control is rendered as a rainbow.
        /// </summary>
        Hue,

        /// <summary>
        /// Values follow declaration order, so inserting a member here would renumber SaturationHue
        /// in this public enum.
        /// </summary>
        HueCentered,

        /// <summary>
        /// Renders differently if the Value=Minimum=0, Maximum=360.
        /// In that case the slider control is rendered as a rainbow.
        /// </summary>
        SaturationHue
    }
}
