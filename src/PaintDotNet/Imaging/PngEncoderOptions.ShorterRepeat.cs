/*
 * Declares typed property-bag keys for the PNG encoder's interlace flag and filter choice; the
 * filter key also names byte as a type argument.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal static class PngEncoderOptions
    {
        public static readonly PropertyBagKey<bool> InterlaceOption = PropertyBagKey.Create<bool>("InterlaceOption");
        public static readonly PropertyBagKey<PngFilterOption> FilterOption = PropertyBagKey.Create<PngFilterOption, byte>("FilterOption");
    }
}
