/*
 * Gives HDR metadata fields fixed integer identifiers, plus a second set of names for the same
 * five values.
 */
namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Numeric identifiers for HDR metadata fields.
    /// </summary>
    internal enum HeifHdrProperties
    {
        MaximumLuminanceLevel = 1,
        MaximumFrameAverageLuminanceLevel = 2,
        MinimumMasteringDisplayLuminanceLevel = 3,
        MaximumMasteringDisplayLuminanceLevel = 4,
        CustomVideoPrimaries = 5,
        /// <summary>
        /// Each name from here on equals one of the values above, so both names compare equal and
        /// select the same field.
        /// </summary>
        ContentLightLevelMaximum = MaximumLuminanceLevel,
        ContentLightLevelAverage = MaximumFrameAverageLuminanceLevel,
        MasterDisplayMinLuminance = MinimumMasteringDisplayLuminanceLevel,
        MasterDisplayMaxLuminance = MaximumMasteringDisplayLuminanceLevel,
        MasterDisplayPrimaries = CustomVideoPrimaries,
    }
}
