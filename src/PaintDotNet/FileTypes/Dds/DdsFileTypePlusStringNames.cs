/*
 * Declares the keys for the strings of a DDS save options UI. They cover the alpha mode and the
 * mipmaps with their resampling choices. They also cover the file format, with BC1, BC4, BC5 and
 * BC7 each offered in a linear and a perceptual form. EditorBrowsableState.Never keeps the type
 * out of IDE completion lists.
 */
using System.ComponentModel;

namespace PaintDotNet.FileTypes.Dds
{
    /// <summary>
    /// The names of the strings that the DdsFileTypePlus add-in asks the program for.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum DdsFileTypePlusStringNames
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 names no string. Each later member is one
        /// more than the one before it, so inserting a member shifts the value of every member
        /// after it.
        /// </summary>
        FileTypeName = 1,
        OptionsControl_AlphaMode_Label,
        OptionsControl_MipMaps_Label,
        OptionsControl_MipMaps_MipMaps_Label,
        OptionsControl_MipMaps_Resampling_AverageS_Item,
        OptionsControl_MipMaps_Resampling_Bicubic_Item,
        OptionsControl_MipMaps_Resampling_Bilinear_Item,
        OptionsControl_MipMaps_Resampling_Label,
        OptionsControl_MipMaps_Resampling_MagicKernelSharp2021_Item,
        OptionsControl_MipMaps_Resampling_MagicKernelSharp_Item,
        OptionsControl_MipMaps_Resampling_NearestNeighbor_Item,
        OptionsControl_FileFormat_Label,
        Option_AlphaMode_Cutout,
        Option_AlphaMode_Straight,
        Option_AlphaMode_Opaque,
        Option_AlphaMode_Premultiplied,
        Option_FileFormat_Automatic,
        Option_FileFormat_Uncompressed,
        Option_FileFormat_BC1Linear,
        Option_FileFormat_BC1Perceptual,
        Option_FileFormat_BC4Linear,
        Option_FileFormat_BC4Perceptual,
        Option_FileFormat_BC5Linear,
        Option_FileFormat_BC5Perceptual,
        Option_FileFormat_BC7Linear,
        Option_FileFormat_BC7Perceptual
    }
}
